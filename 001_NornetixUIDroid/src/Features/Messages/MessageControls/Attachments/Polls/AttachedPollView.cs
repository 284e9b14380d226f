/*
 * Shows a poll attached to a message: the answerable poll, an optional list of related questions
 * between two separators, and a loading overlay while the view model is busy. The views are
 * stacked top-down with relative Below rules, so each one's position depends on the view added
 * before it. The first separator starts hidden and is made visible by the related-question
 * factory. As a result, it appears only when at least one related question produces a view.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Polls;

public class AttachedPollView : RelativeLayout
{
    public AttachedPollView(Context context, PollDetailsViewModel viewModel, System.Reactive.Disposables.CompositeDisposable subscriptions) : base(context)
    {
        var poll = new AnswerablePollQuestionView(context, viewModel, subscriptions)
            .AddInto(this, x => x
                .WidthOfParent()
                .HeightOfSelf());
        
        // Starts Gone, so with no related questions the list sits directly under the poll, with
        // only the 16dp gap.
        var separator = new SeparatorView(context, ViewStyle.Separator)
            .Make(x => x.Visibility = ViewStates.Gone)
            .AddInto(this, x => x
                .WidthOfParent()
                .HeightOfSelf()
                .Below(poll));

        var relatedQuestions = new VerticalStackView(context)
            .BindWith(viewModel.Questions, (vm, s) => new AppCompatTextView(context)
                .Make(x =>
                {
                    x.Text = vm.ToLocalizedString();
                    x.SetLines(6);
                    x.ApplyStyle(PollStyle.Default.RelatedQuestionStyle);
                    // Creating any related-question view reveals the separator above the list.
                    separator.Visibility = ViewStates.Visible;
                })
            , subscriptions)
            .AddInto(this, x => x
                .WidthOfParent()
                .HeightOfSelf()
                .Below(separator, 16.Dp()));

        // The closing separator is always shown 16dp below the related-question list, even when
        // the list is empty.
        new SeparatorView(context, ViewStyle.Separator)
            .AddInto(this, x => x
                .WidthOfParent()
                .HeightOfSelf()
                .Below(relatedQuestions, 16.Dp()));
        
        // While IsBusy is true, ShowLoader puts a blocking loading view over this whole layout;
        // the subscription ends with the shared scope.
        viewModel.IsBusy
            .ShowLoader(this, () => new FullScreenBlockLoadingView(context, 0.3f))
            .InScopeOf(subscriptions);
    }
}
