/*
 * Builds the answerable body of a poll: the question, one AnswerableOptionView per option in the
 * view model's Options, the poll Id aligned to the end, and a submit button. The main stack sits
 * in the Main layer of a LayeredLayout. The Additional layer holds a blocking loading view that
 * ShowIfInProgress ties to the view model's progress state. Every binding shares the caller's
 * CompositeDisposable.
 */
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Disposables;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Polls;

public class AnswerablePollQuestionView : LayeredLayout
{
    public AnswerablePollQuestionView(Context context, PollDetailsViewModel viewModel, CompositeDisposable subscriptions) : base(context)
    {
        Main = new VerticalStackView(context)
        {
            Spacing = 8.Dp(),
            Items = [
                8.Dp().OfSpace(context),
                new QuestionView(context).BindWith(viewModel, subscriptions),
                new VerticalStackView(context)
                {
                    Spacing = 16.Dp()
                }.BindWith<VerticalStackView, OptionDetailsViewModel>((vm, s) => new AnswerableOptionView(context, vm, s), viewModel.Options, subscriptions),
                new AppCompatTextView(context)
                    .Make(id =>
                    {
                        id.TextAlignment = TextAlignment.TextEnd;
                        id.Text = viewModel.Id;
                        id.ApplyStyle(PollStyle.Default.PollId);
                    })
                    .WithHeight(48.Dp()),
                new AppCompatButton(context)
                    .BindWith(
                    viewModel.Submit, subscriptions, Core.Presentation.Common.Styles.ButtonStyle.Primary, Core.Presentation.Common.Styles.ButtonStyle.Disabled
                    )
            ]
        };
        
        // The overlay covers the main content only while the view model reports work in progress.
        Additional = new FullScreenBlockWithTitleLoadingView(context)
            .ShowIfInProgress(viewModel, subscriptions);
    }
}
