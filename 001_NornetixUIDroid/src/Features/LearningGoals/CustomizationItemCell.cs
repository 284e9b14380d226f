/*
 * Shows one learning goals order item in a row inflated from table_cell_customization_item,
 * filling its title, topic count and day count, and fades the row while it is being dragged.
 */
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls;

namespace Nornetix.UI.Droid.Features.LearningGoals;

/// <summary>
/// A row of the learning goals order table: the subspecialty or weekly focus with its topic and day
/// counts, faded while it is dragged.
/// </summary>
public class CustomizationItemCell : ReactiveTableViewCell<LearningGoalsOrderViewModel.OrderItem, View>, IReorderableTableViewCell
{
    public CustomizationItemCell(Context context, CompositeDisposable subscriptions)
        : base(LayoutInflater.From(context)!.Inflate(Resource.Layout.table_cell_customization_item, null)!, subscriptions)
    {
        // The row is inflated with no parent, so it gets no layout parameters from the inflater;
        // here it is set to fill the width and take its own height.
        ItemView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
    }

    /// <summary>
    /// Every call rewrites all three labels, so a reused row never keeps another item's text.
    /// </summary>
    protected override void Set(View view, LearningGoalsOrderViewModel.OrderItem vm, CompositeDisposable subscriptions)
    {
        view.FindViewById<TextView>(Resource.Id.lblTitle)!.Text = vm.Title;
        view.FindViewById<TextView>(Resource.Id.lblTopics)!.Text = $"{vm.TopicsCount} topics";
        view.FindViewById<TextView>(Resource.Id.lblDays)!.Text = $"{vm.DaysCount} days";
    }

    /// <summary>
    /// The row drops to 70% opacity while dragged and returns to fully opaque when the drag ends.
    /// </summary>
    public void OnReorderStarted() => ItemView.Alpha = 0.7f;

    public void OnReorderEnded() => ItemView.Alpha = 1f;
}
