using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.WideViewControl;

/// <summary>
/// A wide card of a fixed height: the main area on top, under it one row of boxes per details
/// group, the boxes of a row sharing its width.
/// </summary>
public class WideView : LinearLayout
{
    private readonly WideViewStyle style;

    public WideView(Context context, DevicePoint height, WideViewStyle customStyle = null) : base(context)
    {
        style = customStyle ?? WideViewStyle.Default;
        Orientation = Orientation.Vertical;
        LayoutParameters = new RecyclerView.LayoutParams(ViewGroup.LayoutParams.MatchParent, height.Px);
    }

    /// <summary>
    /// Rebuilds the card for the view model; a reused card shows nothing of its previous item.
    /// </summary>
    public WideView BindWith(IMainWithDetailsViewModel vm, CompositeDisposable subscriptions)
    {
        RemoveAllViews();

        new DetailsBoxView(Context, style)
            .ReadDataFrom(vm.Main, subscriptions)
            .AddInto(this, x => x.WidthOfParent().Height(0.Dp()).Weight(1));

        foreach (var row in vm.Details)
        {
            var boxes = new EquallyDistributedHorizontalStackView(Context);
            foreach (var area in row)
                boxes.InsertItem(new DetailsBoxView(Context, style).ReadDataFrom(area, subscriptions), boxes.ChildCount);
            boxes.AddInto(this, x => x.WidthOfParent().Height(0.Dp()).Weight(1));
        }

        return this;
    }
}
