using System;
using System.Collections.Generic;
using AndroidX.Fragment.App;

namespace Nornetix.UI.Droid.Controls.ContentPopUps
{
    /// <summary>
    /// One pop-up at a time in a container: each key opens the fragment its factory makes; a key
    /// with no factory (e.g. None) closes the open one.
    /// </summary>
    public class ContentPopUps<T> where T : struct, Enum
    {
        private readonly FragmentManager _fragmentManager;
        private readonly int _containerId;
        private readonly Dictionary<T, Func<Fragment>> _factories = new Dictionary<T, Func<Fragment>>();
        private Fragment _current;

        public ContentPopUps(FragmentManager fragmentManager, int containerId)
        {
            _fragmentManager = fragmentManager;
            _containerId = containerId;
        }

        public T Current { get; private set; }

        public ContentPopUps<T> Register(T key, Func<Fragment> factory)
        {
            _factories[key] = factory;
            return this;
        }

        public void Open(T key)
        {
            // The open pop-up stays as it is when asked again.
            if (_current != null && EqualityComparer<T>.Default.Equals(key, Current))
            {
                return;
            }

            var transaction = _fragmentManager.BeginTransaction();
            if (_current != null)
            {
                transaction.Remove(_current);
                _current = null;
            }

            Current = key;
            if (_factories.TryGetValue(key, out var factory))
            {
                var fragment = factory();
                // Taken out by other means (back), the pop-up state returns to no pop-up.
                fragment.Lifecycle.AddObserver(new RemoveObserver(fragment) { OnRemove = OnRemoved });
                transaction.Replace(_containerId, fragment);
                _current = fragment;
            }
            else
            {
                Current = default;
            }

            transaction.CommitAllowingStateLoss();
        }

        private void OnRemoved(Fragment fragment)
        {
            if (fragment == _current)
            {
                _current = null;
                Current = default;
            }
        }
    }
}
