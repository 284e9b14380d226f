/*
 * Renders one poll as a row of a reorderable list. Each bind replaces the row's content with a new
 * brief-info view for that poll. While the row is being dragged it is drawn at 70% opacity.
 */
using System.Reactive.Disposables;
using Android.Content;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;

/// <summary>
/// A row of the reorderable poll list: the poll's brief info, faded while it is dragged.
/// </summary>
public class PollViewCell : ReactiveTableViewCell<PollDetailsViewModel, FrameLayout>, IReorderableTableViewCell
{
    public PollViewCell(Context context, CompositeDisposable subscriptions) : base(new FrameLayout(context), subscriptions)
    {
    }

    protected override void Set(FrameLayout view, PollDetailsViewModel vm, CompositeDisposable subscriptions)
    {
        // Cells are reused for other polls, so the old content is cleared first. Otherwise rows
        // would stack several polls' info.
        view.RemoveAllViews();
        new PollQuestionBriefInfoView(view.Context, vm, subscriptions)
            .AddInto(view, x => x.WidthOfParent().HeightOfSelf());
    }

    /// <summary>
    /// These run at the start and end of a drag: 0.7 while moving, back to fully opaque on drop.
    /// </summary>
    public void OnReorderStarted() => ItemView.Alpha = 0.7f;

    public void OnReorderEnded() => ItemView.Alpha = 1f;
}
