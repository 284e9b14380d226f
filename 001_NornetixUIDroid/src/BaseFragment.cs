using System;
using System.Reactive.Disposables;
using Android.Runtime;
using Nornetix.Core.Presentation;

namespace Nornetix.UI.Droid
{
    /// <summary>
    /// Base of the app's fragments: the bindings and subscriptions made for the fragment's view
    /// end with that view.
    /// </summary>
    public abstract class BaseFragment : AndroidX.Fragment.App.Fragment
    {
        protected BaseFragment()
        {
        }

        protected BaseFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Subscriptions of the current view, disposed when the view is destroyed.
        /// </summary>
        public CompositeDisposable Subscriptions { get; private set; } = new CompositeDisposable();

        /// <summary>
        /// Scope of what lives as long as the current view, disposed when the view is destroyed.
        /// </summary>
        public CompositeDisposable ViewScope { get; private set; } = new CompositeDisposable();

        protected Bindings Bindings { get; } = new Bindings();

        /// <summary>
        /// The model the screen is tracked by in analytics.
        /// </summary>
        protected virtual ViewModel modelForGA => null;

        public override void OnDestroyView()
        {
            Bindings.Clear();

            ViewScope.Dispose();
            ViewScope = new CompositeDisposable();

            Subscriptions.Dispose();
            Subscriptions = new CompositeDisposable();

            base.OnDestroyView();
        }
    }
}
