/*
 * Builds a read-only poll details screen as a RelativeLayout in which each block is anchored below
 * the one built before it. The order is the poll question, a separator, the related questions, a
 * second separator, and then the evidences and videos. A loading overlay is added last, so it sits
 * over this stack while the view model reports work in progress. Every binding and change
 * subscription is registered with the caller's CompositeDisposable, so the caller decides how long
 * the views follow the view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Android.Content;
using Android.Widget;
using Android.Views;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls
{
    public class PollDetailsView : RelativeLayout
    {
        public PollDetailsView(
            Context context,
            PollDetailsViewModel viewModel,
            CompositeDisposable subscriptions) : base(context)
        {
            // This block is anchored at the top of the parent, and every later block is chained
            // below it through Below(), so the creation order here sets the vertical order on
            // screen.
            var poll = new PollQuestionWithAllInfoView(context, viewModel, subscriptions).AddInto(this, x => x
                    .WidthOfParent()
                    .HeightOfSelf()
                    .AtTopOfParent());

            // It starts Invisible rather than Gone, so it still takes its 1dp row and the question
            // list keeps a fixed anchor 16dp below it.
            var separator = new View(context) { Visibility = ViewStates.Invisible }.ApplyStyle(ViewStyle.Separator).AddInto(this, x => x
               .WidthOfParent()
               .Height(1.Dp())
               .Below(poll));

            // The factory runs once for each entry of viewModel.Questions and builds one text view
            // per entry. A poll with no questions therefore leaves this list empty and the first
            // separator invisible.
            var relatedQuestions = new VerticalStackView(context).BindWith(viewModel.Questions,
                (vm, s) => new AppCompatTextView(context)
                    .Make(x =>
                    {
                        x.Text = vm.ToLocalizedString();
                        // Long questions are cut to six lines.
                        x.SetMaxLines(6);
                        x.ApplyStyle(PollStyle.Default.RelatedQuestionStyle);
                        // This is a side effect of building an item: the first separator turns
                        // visible as soon as any related question is created.
                        separator.Visibility = ViewStates.Visible;
                    }), subscriptions).AddInto(this, x => x
                    .WidthOfParent()
                    .HeightOfSelf()
                    .Below(separator, 16.Dp()));

            // Unlike the first separator, this one is created visible and sits 16dp below the
            // question list.
            var separator2 = new View(context).ApplyStyle(ViewStyle.Separator).AddInto(this, x => x
                    .WidthOfParent()
                    .Height(1.Dp())
                    .Below(relatedQuestions, 16.Dp()));

            var references = new ListOfReferences(context, viewModel, subscriptions).AddInto(this, x => x
                   .WidthOfParent()
                   .HeightOfSelf()
                   .Below(separator2, 16.Dp()));

            // It is added last, so RelativeLayout draws it over the earlier children. It is
            // anchored from the parent's top to the bottom of the references list, which covers
            // all the stacked blocks while the view model is in progress.
            new FullScreenBlockWithTitleLoadingView(context)
                .ShowIfInProgress(viewModel, subscriptions)
                .AddInto(this, x => x
                    .WidthOfParent()
                    .HeightOfParent().BottomToBottomOf(references)
                .AtTopOfParent());
        }

        /// <summary>
        /// Lists the poll's evidences and videos as two titled sections. Each title and its list
        /// are shown only while the matching collection has entries.
        /// </summary>
        public class ListOfReferences : VerticalStackView
        {
            /// <summary>
            /// Each evidence or video is wrapped in a LoadableView given the per-item scope s. Its
            /// factory builds the row from the item's data: an ArticleListItemView updated with it
            /// for evidences, or a VideoCardView bound to it for videos.
            /// </summary>
            public ListOfReferences(Context context, PollDetailsViewModel viewModel, CompositeDisposable subscriptions) : base(context)
            {
                Spacing = 8.Dp();

                // The four children come in a fixed order: evidence title, evidence list, video
                // title, video list. Title and list each subscribe to the same collection's
                // changes and both turn Gone when Any() is false. Zero videos, for example, hides
                // the whole video section and leaves only the evidence pair.
                this.Items = new List<View>{
                    new IconWithTitleView(context, 8, 16)
                    {
                        Title = Localizer.Localize("Evidences"),
                        ImageName = Resource.Drawable.Icons_Evidence__colorable_,
                        Style = FormItemStyle.RequiredInput.Title
                    }.Make(title => viewModel.Evidences
                        .ObserveChanged()
                        .SubscribeAndInitialize(() =>
                            title.Visibility = viewModel.Evidences.Any() ? ViewStates.Visible : ViewStates.Gone)
                        .InScopeOf(subscriptions)),

                    new VerticalStackView(context)
                    {
                        Spacing = 4.Dp(),
                    }
                    .BindWith(viewModel.Evidences,
                        (vm, s) => new LoadableView<Core.BusinessLogic.Evidence.EvidenceItem>(context, vm, childVm => new ArticleListItemView(context).Make(x => x.Update(childVm)), s), subscriptions).Make(evidences =>
                         viewModel.Evidences
                        .ObserveChanged()
                        .SubscribeAndInitialize(() =>
                            evidences.Visibility = viewModel.Evidences.Any() ? ViewStates.Visible : ViewStates.Gone)
                        .InScopeOf(subscriptions)),

                    new IconWithTitleView(context, 8, 16)
                    {
                        Title = Localizer.Localize("Videos"),
                        ImageName = Resource.Drawable.Icons_Video__colorable_,
                        Style = FormItemStyle.RequiredInput.Title
                    }.Make(title => viewModel.Videos
                        .ObserveChanged()
                        .SubscribeAndInitialize(() =>
                            title.Visibility = viewModel.Videos.Any() ? ViewStates.Visible : ViewStates.Gone)
                        .InScopeOf(subscriptions)),

                    new VerticalStackView(context)
                    {
                        Spacing = 4.Dp(),
                    }
                    .BindWith(viewModel.Videos,
                        (vm, s) => new LoadableView<Core.Data.Videos.VideoBrief>(context, vm, childVm => new VideoCardView(context).Make(x => x.Bind(childVm, true)), s), subscriptions).Make(videos =>
                         viewModel.Videos
                        .ObserveChanged()
                        .SubscribeAndInitialize(() =>
                            videos.Visibility = viewModel.Videos.Any() ? ViewStates.Visible : ViewStates.Gone)
                        .InScopeOf(subscriptions))};
            }
        }
    }
}
