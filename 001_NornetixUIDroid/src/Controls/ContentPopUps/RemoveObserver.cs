/*
 * Watches a fragment's lifecycle and reports when the fragment has been removed from its manager.
 * The report is skipped when the destroy is only part of the activity shutting down.
 */
using Android.Runtime;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using System;
using Java.Interop;

namespace Nornetix.UI.Droid.Controls.ContentPopUps
{
    internal class RemoveObserver : Java.Lang.Object, ILifecycleObserver
    {
        private Fragment _fragment;

        public RemoveObserver(Fragment fragment)
        {
            _fragment = fragment;
        }

        public Action<Fragment> OnRemove { get; set; }

        [Lifecycle.Event.OnDestroy]
        [Export]
        public void OnDestroy()
        {
            var activity = _fragment.Activity;

            // A destroying or finishing activity tears down all its fragments, so this is not a
            // removal.
            if (activity.IsDestroyed || activity.IsFinishing)
            {
                return;
            }

            // A fragment still listed by its manager is being recreated rather than removed, so
            // OnRemove is not raised.
            if (!_fragment.ParentFragmentManager.Fragments.Contains(_fragment))
            {
                OnRemove?.Invoke(_fragment);
            }
        }
    }
}
