/*
 * Runs an action once a fragment's view lifecycle has reached the created state. If the view
 * lifecycle owner already exists, its lifecycle is checked at once. Otherwise a LiveData observer
 * waits for an owner, detaches itself and passes it to RunOnceWhenCreated, which either invokes
 * the action or adds a one-shot lifecycle observer.
 */
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Java.Interop;
using Nornetix.UI.Droid.Framework.Lifecycle;
using System;

namespace Nornetix.UI.Droid.Fragments
{
    public static class FragmentLifecycleExtensions
    {
        public static void RunOnceWhenViewCreated(this Fragment fragment, Action action)
        {
            if (fragment.ViewLifecycleOwnerLiveData.Value is ILifecycleOwner owner)
                RunOnceWhenCreated(owner.Lifecycle, action);
            else
            {
                // It is declared before it is assigned so that the lambda can refer to this same
                // observer and remove it.
                Observer observer = null;
                observer = new Observer((value) =>
                {
                    // A null value is ignored and the observer stays attached, waiting for a later
                    // owner.
                    var viewOwner = value?.JavaCast<ILifecycleOwner>();
                    if (viewOwner != null)
                    {
                        fragment.ViewLifecycleOwnerLiveData.RemoveObserver(observer);
                        RunOnceWhenCreated(viewOwner.Lifecycle, action);
                    }
                });

                // It is bound to the fragment's own lifecycle, so LiveData drops the observer if
                // the fragment is destroyed before any view exists.
                fragment.ViewLifecycleOwnerLiveData.Observe(fragment, observer);
            }
        }

        internal static void RunOnceWhenCreated(Lifecycle lifecycle, Action action)
        {
            // Started and resumed also count as at least created, so a lifecycle that is already
            // running invokes the action immediately.
            if (lifecycle.CurrentState.IsAtLeast(Lifecycle.State.Created))
                action?.Invoke();
            else
                lifecycle.AddObserver(new CreatedObserver(action));
        }

        private class Observer : Java.Lang.Object, IObserver
        {
            private Action<Java.Lang.Object> action;

            public Observer(Action<Java.Lang.Object> action)
            {
                this.action = action;
            }

            public void OnChanged(Java.Lang.Object value)
            {
                this.action?.Invoke(value);
            }
        }

        private class CreatedObserver : Java.Lang.Object, ISimpleLifecycleObserver
        {
            private Action action;

            public CreatedObserver(Action action)
            {
                this.action = action;
            }

            void IDefaultLifecycleObserver.OnCreate(ILifecycleOwner owner)
            {
                this.action?.Invoke();
                // Removing itself after the call keeps the action to a single run.
                owner.Lifecycle.RemoveObserver(this);
            }
        }
    }
}
