using System;
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;

/// <summary>
/// An item that loads: a loading line while the view model is busy, then the item's own view,
/// made once the item is there.
/// </summary>
public class LoadableView<T> : FrameLayout
{
    public LoadableView(Context context, ILoadableViewModel<T> viewModel, Func<T, View> create, CompositeDisposable subscriptions) : base(context)
    {
        var loading = new SingleLineBlockLoadingView(context);
        loading.AddInto(this, x => x.WidthOfParent().Height(48.Dp()));
        View content = null;

        viewModel.IsBusy
            .OnMainThread()
            .Subscribe(isBusy =>
            {
                loading.Visibility = isBusy ? ViewStates.Visible : ViewStates.Gone;
                if (isBusy || content != null || viewModel.Item is null)
                    return;

                content = create(viewModel.Item);
                content.AddInto(this, x => x.WidthOfParent().HeightOfSelf());
            })
            .InScopeOf(subscriptions);
    }
}
