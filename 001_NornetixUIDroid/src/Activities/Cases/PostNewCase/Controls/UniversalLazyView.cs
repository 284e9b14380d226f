/*
 * A LazyView over object view models whose BindWith takes a factory for a chosen view model type.
 */
using System;
using System.Reactive.Disposables;
using Android.Content;
using Android.Util;
using Android.Views;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls
{
    public class UniversalLazyView : LazyView<object>
    {
        public UniversalLazyView(Context context) : base(context)
        {
        }

        public UniversalLazyView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public UniversalLazyView BindWith<T>(Func<T, CompositeDisposable, View> create)
        {
            // Adapts the typed factory to the base one by casting each view model to T before
            // calling it; returning this keeps the chain typed as this class.
            base.BindWith((vm, s) => create(vm.CastTo<T>(), s));
            return this;
        }
    }
}
