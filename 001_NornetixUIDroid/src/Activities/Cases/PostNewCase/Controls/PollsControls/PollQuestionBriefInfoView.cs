/*
 * Shows a compact read-only poll as a LayeredLayout. Its main layer stacks a spacer, the tags, the
 * question, one OptionView per option and the poll id. Its additional layer is a loading block
 * shown while the view model is in progress.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using Android.Content;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;
using AndroidX.AppCompat.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls
{
    public class PollQuestionBriefInfoView : LayeredLayout
    {
        public PollQuestionBriefInfoView(Context context, PollDetailsViewModel viewModel, CompositeDisposable subscriptions) : base(context)
        {
            // Children are spaced 8dp apart, while the option list uses its own 16dp spacing
            // between options. The id row is fixed at 48dp high.
            this.Main = new VerticalStackView(context)
            {
                Spacing = 8.Dp(),
                Items = new List<Android.Views.View>{
                     Layouts.LinearLayoutExtensions.OfSpace(8.Dp(), context),
                     new TagsListView(context)
                            .BindWith(viewModel.Tags, subscriptions),
                     new QuestionView(context)
                            .BindWith(viewModel, subscriptions),
                     new VerticalStackView(context)
                     {
                         Spacing = 16.Dp(),
                     }
                     .BindWith((vm, s) => new OptionView(context, vm, s), viewModel.Options, subscriptions),
                     new AppCompatTextView(context)
                            .Make(id =>
                            {
                                id.TextAlignment = Android.Views.TextAlignment.ViewEnd;
                                // The id is read once here with no subscription, so the label
                                // keeps the id the view model had at construction.
                                id.Text = viewModel.Id;
                                id.ApplyStyle(PollStyle.Default.PollId);
                            })
                            .WithHeight(48.Dp())}
            };

            this.Additional = new FullScreenBlockWithTitleLoadingView(context)
                .ShowIfInProgress(viewModel, subscriptions);
        }
    }
}
