using System;
using System.Reactive.Disposables;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls
{
    /// <summary>
    /// A view whose content is made only when a view model arrives (ReadDataFrom), by the function
    /// given to BindWith; each new view model replaces the content and ends the old one's
    /// subscriptions.
    /// </summary>
    public class LazyView<T> : FrameLayout, IViewWithViewModel<T>
    {
        private Func<T, CompositeDisposable, View> create;
        private CompositeDisposable current = new();

        public LazyView(Context context) : base(context)
        {
        }

        public LazyView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public View Self => this;

        public LazyView<T> BindWith(Func<T, CompositeDisposable, View> create)
        {
            this.create = create;
            return this;
        }

        public void ReadDataFrom(T viewModel)
        {
            current.Dispose();
            current = new CompositeDisposable();
            RemoveAllViews();
            create?.Invoke(viewModel, current)?.AddInto(this, x => x.WidthOfParent().HeightOfSelf());
        }
    }
}
