/*
 * Builds the units tab of the daily goals screen as a SectionsView inside a RefreshableView, which
 * sits inside a TryAgainView. The view model is not created here but taken from the parent
 * combined fragment. Fixed blocks come first: remaining time, two program progress meters, and
 * send-to-all and chart buttons. Then comes the details filter, then one group per category: a
 * collapsible header with its own send button, the residents built from a template, and a summary
 * shown only while collapsed. Every binding uses the fragment's Subscriptions, except the resident
 * rows, which bind into the scopes SimilarItems hands them.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Infrastructure;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Groups.Analytics.Controls;
using Nornetix.UI.Droid.Features.Groups.Analytics.SectionsControl;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Analytics;

/// <summary>
/// The units tab of the daily goals screen: remaining time, the program's cards and questions
/// progress, sending to all and the charts, then a collapsible section per pass category with its
/// residents (a summary in their place while collapsed), which the details filter narrows.
/// </summary>
public class DailyGoalsStatisticsFragment : ReactiveFragment<DailyGoalsStatisticsViewModel>, INavigationItemHost
{
    public NavigationItem NavigationItem { get; } = new();

    /// <summary>
    /// The cast gives null when the parent is not a DailyGoalsCombinedStatisticsFragment, and then
    /// reading ViewModel throws.
    /// </summary>
    public override DailyGoalsStatisticsViewModel CreateModelInstance()
    {
        // The view model is the parent's UnitsReport, as the AI tab's is its TimeReport.
        return (ParentFragment as DailyGoalsCombinedStatisticsFragment)!.ViewModel.UnitsReport;
    }

    public override View CreateView()
    {
        // The try-again wrapper is bound to the view model at the end of CreateView, after its
        // Item is set.
        var dailyGoalsView = new TryAgainView(Context, Subscriptions);

        // The RefreshableView is bound both as ILoadable, for a loader while busy, and as
        // IChangeable, so each change makes the inner SectionsView lay its rows out again.
        dailyGoalsView.Item = new RefreshableView().With(x => x.Item = new SectionsView(Context,
            new SectionItems
            {
                16.Dp().OfSpace(),
                new RemainingTimeView()
                    .BehaviorFor(ViewModel.RemainingTime)
                    .Apply(Subscriptions),
                16.Dp().OfSpace(),
                new HeaderBoxView
                    {
                        Item = new AppCompatTextView(Context)
                            .Set("Daily Program Activity")
                            .ApplyStyle(HeaderStyle.Default.Title)
                    }
                    .ApplyStyle(HeaderStyle.Default.Background),
                new DoubleProgressWithLegendView()
                    .SetAutomationId("cards")
                    .ApplyStyle(DoubleProgressWithLegendStyle.Default)
                    .BehaviorFor(ViewModel.Cards)
                    .Apply(Subscriptions)
                    .ApplyStyle(ViewStyle.Box),
                new DoubleProgressWithLegendView()
                    .SetAutomationId("questions_and_articles")
                    .ApplyStyle(DoubleProgressWithLegendStyle.Default)
                    .BehaviorFor(ViewModel.QuestionsAndArticles)
                    .Apply(Subscriptions)
                    .ApplyStyle(ViewStyle.Box),
                16.Dp().OfSpace(),
                new RowLayoutView
                {
                    Items = new RowLayoutView.Cells()
                        .LeftCenterVertical(new SendMessageButtonView()
                            .SetAutomationId("send_message_to_all")
                            .ApplyStyle(ButtonWithImageStyle.SendMessageStyle)
                            .BehaviorFor(ViewModel.SendToAll)
                            .Apply(Subscriptions))
                        .RightCenterVertical(new AppCompatButton(Context)
                            .SetAutomationId("view_charts")
                            .BehaviorFor(ViewModel.ViewCharts, ButtonStyle.SecondaryWhite, ButtonStyle.Disabled)
                            .Apply(Subscriptions))
                }
                .Make(x => x.Paddings.Horizontal = 16),
                16.Dp().OfSpace(),
                new HorizontalSelectionView(Context, 16.Dp())
                    .SetAutomationId("details_filter")
                    .ApplyStyle(ActivityChartStyle.Default.Periods)
                    .BehaviorFor(ViewModel.DetailsFilter)
                    .Apply(Subscriptions),
                ViewModel.Categories.Select(category => new SectionItems
                {
                    new VerticalStackView
                    {
                        Items = new View[]
                        {
                            16.Dp().OfSpace(),
                            new CollapseIndicatorView
                                {
                                    Item = new HeaderBoxView
                                    {
                                        Item = new RowLayoutView
                                        {
                                            Items = new RowLayoutView.Cells()
                                                .LeftCenterVertical(new AppCompatTextView(Context)
                                                    .Set(category.Category.ToFormattedString())
                                                    .ApplyStyle(HeaderStyle.Default.Title))
                                                .RightCenterVertical(new SendMessageButtonView()
                                                    .SetAutomationId("send_message_to_category")
                                                    .ApplyStyle(ButtonWithImageStyle.SendMessageSmallStyle)
                                                    .BehaviorFor(category.SendMessage)
                                                    .Apply(Subscriptions))
                                        }
                                    }
                                }
                                .ApplyStyle(HeaderStyle.Default.Background)
                        }
                    },
                    new SimilarItems()
                        .WithTemplate(() => new DailyGoalsResidentInfoView())
                        .BindWith(() => category.Residents.ToArray(), x =>
                        {
                            // Item1 is the template view, Item2 the resident view model and Item3
                            // the scope for that binding.
                            x.Item1.BehaviorFor(x.Item2).Apply(x.Item3);
                        }),
                    new IfCollapsed(new View[]
                    {
                        new CategorySummaryView()
                            .SetAutomationId("category_summary")
                            .BehaviorFor(category.Summary)
                            .Apply(Subscriptions)
                    })
                }),
                32.Dp().OfSpace()
            },
            Subscriptions))
            .BehaviorFor(ViewModel.CastTo<ILoadable>())
            .Apply(Subscriptions)
            .BehaviorFor(ViewModel.CastTo<IChangeable>())
            .Apply(Subscriptions);

        // The TryAgainView is returned bound to the whole view model and becomes the fragment's
        // root view.
        return dailyGoalsView
            .BehaviorFor(ViewModel)
            .Apply(Subscriptions);
    }

    /// <summary>
    /// A resident's row: the resident, then the cards and the questions progress side by side; a
    /// tap opens the resident's profile.
    /// </summary>
    public class DailyGoalsResidentInfoView : VerticalStackView, IBindable<DailyGoalsResidentInfoView, DailyGoalsResidentViewModel>
    {
        private readonly ResidentInfoView basicInfo;
        private readonly DoubleProgressWithLegendView cards;
        private readonly DoubleProgressWithLegendView questionsAndArticles;

        /// <summary>
        /// The null default is passed to SelfOrCurrent, which yields the context used to build the
        /// children.
        /// </summary>
        public DailyGoalsResidentInfoView(Context context = null!) : base(context.SelfOrCurrent())
        {
            this.SetAutomationId("daily_goals_resident_info");
            Spacing = 8.Dp();
            // There is no top padding, so a row begins right under the previous row's 8dp spacing.
            SetPadding(16.Dp().Px, 0, 16.Dp().Px, 16.Dp().Px);

            Items = new View[]
            {
                new ResidentInfoView()
                    .As(out basicInfo)
                    .ApplyStyle(DailyReadingResidentItemStyle.Default.Info!),
                new EquallyDistributedHorizontalStackView(Context)
                {
                    Spacing = 8.Dp(),
                    Items = new View[]
                    {
                        new DoubleProgressWithLegendView(Context)
                            .As(out cards)
                            .ApplyStyle(DailyReadingResidentItemStyle.Default.Cards!),
                        new DoubleProgressWithLegendView(Context)
                            .As(out questionsAndArticles)
                            .ApplyStyle(DailyReadingResidentItemStyle.Default.QuestionsAndArticles!)
                    }
                }
            };
        }

        public BehaviorSet<DailyGoalsResidentViewModel, DailyGoalsResidentInfoView> BehaviorFor(DailyGoalsResidentViewModel viewModel) =>
            new BehaviorSet<DailyGoalsResidentViewModel, DailyGoalsResidentInfoView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    v.basicInfo.BehaviorFor(vm.Info).Apply(s);
                    v.cards.BehaviorFor(vm.Cards).Apply(s);
                    v.questionsAndArticles.BehaviorFor(vm.QuestionsAndArticles).Apply(s);
                    // A tap anywhere on the row opens the resident's profile through the resident
                    // info view model.
                    v.ObserveClick()
                        .Subscribe(_ => vm.Info.NavigateToUserProfile())
                        .InScopeOf(s);
                });
    }

    /// <summary>
    /// A category's averages, shown in place of its residents while the category is collapsed.
    /// </summary>
    public class CategorySummaryView : VerticalStackView, IBindable<CategorySummaryView, PassCategoryAverageReportViewModel>
    {
        private readonly AppCompatTextView title;
        private readonly DoubleProgressWithLegendView cards;
        private readonly DoubleProgressWithLegendView questionsAndArticles;

        /// <summary>
        /// Styled as a box with 16dp padding on all sides, so the summary stands apart from the
        /// collapsed header above it.
        /// </summary>
        public CategorySummaryView(Context context = null!) : base(context.SelfOrCurrent())
        {
            Spacing = 8.Dp();
            SetPadding(16.Dp().Px, 16.Dp().Px, 16.Dp().Px, 16.Dp().Px);

            Items = new View[]
            {
                new AppCompatTextView(Context)
                    .As(out title)
                    .ApplyStyle(CategorySummaryStyle.Default.Title),
                new EquallyDistributedHorizontalStackView(Context)
                {
                    Spacing = 8.Dp(),
                    Items = new View[]
                    {
                        new DoubleProgressWithLegendView(Context)
                            .As(out cards)
                            .ApplyStyle(DoubleProgressWithLegendStyle.DefaultSmall),
                        new DoubleProgressWithLegendView(Context)
                            .As(out questionsAndArticles)
                            .ApplyStyle(DoubleProgressWithLegendStyle.DefaultSmall)
                    }
                }
            };

            this.ApplyStyle(ViewStyle.Box);
        }

        /// <summary>
        /// The title is bound as an observable, while the two meters bind to the category's average
        /// cards and questions progress.
        /// </summary>
        public BehaviorSet<PassCategoryAverageReportViewModel, CategorySummaryView> BehaviorFor(PassCategoryAverageReportViewModel viewModel) =>
            new BehaviorSet<PassCategoryAverageReportViewModel, CategorySummaryView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    v.title.Behavior(vm.Title, s, new BindTitle());
                    v.cards.BehaviorFor(vm.Cards).Apply(s);
                    v.questionsAndArticles.BehaviorFor(vm.QuestionsAndArticles).Apply(s);
                });
    }
}
