/*
 * Lays out one answerable poll option row: the index badge on the left and the option content to
 * its right. The content's progress bar and absolute and percentage scores are shown only after
 * the option's IsVoted becomes true. Both child views register their subscriptions in the same
 * CompositeDisposable passed in by the caller.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Linq;
using Nornetix.CrossCutting.Logging;
using Nornetix.CrossCutting;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Polls;

public class AnswerableOptionView : RelativeLayout
{
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    
    public AnswerableOptionView(Context context, OptionDetailsViewModel viewModel, System.Reactive.Disposables.CompositeDisposable subscriptions) : base(context)
    {
        // The badge sizes itself and is vertically centered on the left edge; the content below
        // anchors to it.
        var index = new AnswerableOptionIndexView(context, viewModel, subscriptions)
            .AddInto(this, x => x
                .WidthOfSelf()
                .HeightOfSelf()
                .AtLeftOfParent()
                .CenterVertical());

        var optionsContent = new OptionContentView(context, viewModel, subscriptions);

        // The progress bar is restyled for the message context before the content is added to the
        // layout.
        optionsContent.ProgressBar.ApplyStyle(SelectableItemStyle.ProgressBarInMessages);

        // The content fills the space between the badge, plus an 8dp gap, and an 8dp right margin,
        // at a fixed 32dp height.
        optionsContent
            .AddInto(this, x => x
                .WidthOfSelf()
                .Height(32.Dp())
                .LeftToRightOf(index, 8.Dp())
                .AtTopOfParent()
                .AtRightOfParent(8.Dp()));

        // DistinctUntilChanged skips repeated equal values, so the three views are only toggled
        // when the voted state flips. Invisible rather than Gone keeps the row's height and text
        // positions stable across the flip.
        viewModel.IsVoted
            .DistinctUntilChanged()
            .Subscribe(isVoted =>
            {
                optionsContent.ProgressBar.Visibility = isVoted ? ViewStates.Visible : ViewStates.Invisible;
                optionsContent.ScoreAbsolute.Visibility = isVoted ? ViewStates.Visible : ViewStates.Invisible;
                optionsContent.ScorePercentage.Visibility = isVoted ? ViewStates.Visible : ViewStates.Invisible;
            })
            .InScopeOf(subscriptions);
    }
}
