/*
 * Builds a swipeable, tabbed statistics screen whose header stacks a title, two horizontal
 * selection bars and a "report for" dropdown, each bound to a property of the view model. The tab
 * layout itself is also bound to the view model's Dimensions, the same selection the first bar
 * shows, so that choice lines up with the Units and Time tabs. Every binding is added to the
 * fragment's Subscriptions.
 */
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;
using Nornetix.Core.Presentation.ProfileInfo;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Groups.Analytics.Controls;
using Nornetix.UI.Droid.Fragments.Person;
using AndroidX.Fragment.App;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Reply;

namespace Nornetix.UI.Droid.Features.Groups.Analytics
{
    /// <summary>
    /// The attribute names the same view model type the base class is generic over, so ViewModel
    /// below is typed as DailyGoalsCombinedStatisticsViewModel.
    /// </summary>
    [NavigatableFragment(typeof(DailyGoalsCombinedStatisticsViewModel))]
    public class DailyGoalsCombinedStatisticsFragment : ReactiveFragment<DailyGoalsCombinedStatisticsViewModel>, INavigationItemHost
    {
        /// <summary>
        /// Header items are spaced with 8dp gaps, and the two spacers in a row give a 16dp gap (8 +
        /// 8) between the two selection bars. The dropdown is bound through ChildFragmentManager
        /// and carries BindVisibility, so whether it shows follows the ReportFor binding. Tab
        /// contents are given as factory lambdas rather than ready fragment instances.
        /// </summary>
        public override View CreateView() =>
            new GenericPredefinedTabsFragmentLayout<Dimension>(Resource.Id.titledContainerLayout, this)
            {
                SwipeEnabled = true,
                HorizontalMargin = 16.Dp(),
                Header = new VerticalStackView
                {
                    Items = new View[]
                    {
                        8.Dp()
                            .OfSpace(),
                        new PassTitleView()
                            .BehaviorFor(ViewModel.PassTitle)
                            .Apply(Subscriptions),
                        8.Dp()
                            .OfSpace(),
                        new HorizontalSelectionView(Context)
                            .SetAutomationId("dimensions")
                            .ApplyStyle(ActivityChartStyle.Default.Periods)
                            .BehaviorFor(ViewModel.Dimensions)
                            .Apply(Subscriptions),
                        8.Dp()
                            .OfSpace(),
                        8.Dp()
                            .OfSpace(),
                        new HorizontalSelectionView(Context)
                            .SetAutomationId("periods")
                            .ApplyStyle(ActivityChartStyle.Default.Dimensions)
                            .BehaviorFor(ViewModel.Periods)
                            .Apply(Subscriptions),
                        8.Dp()
                            .OfSpace(),
                        new Features.Messages.MessageControls.Reply.SingleLineTitledDropDownView(Context)
							.SetAutomationId("report_for")
							.BindWith<Localizable<int>>(ViewModel.ReportFor, Subscriptions, ChildFragmentManager)
							.CustomBehaviorFor<Features.Messages.MessageControls.Reply.SingleLineTitledDropDownView, SelectFieldViewModel<Localizable<int>>>(ViewModel.ReportFor)
							.With<BindVisibility>()
							.Apply(Subscriptions),


                    }
                },
                Tabs = new ITabWithFragment<Dimension>[]
                {
                    ITab<Dimension>
                        .New( Dimension.Units,
                            () => new DailyGoalsStatisticsFragment() ),
                    ITab<Dimension>
                        .New( Dimension.Time,
                            () => new SymeraAIAnalyticsFragment() )
                }
            }
            .BehaviorFor(ViewModel.Dimensions)
            .Apply(Subscriptions);
        /// <summary>
        /// Meets INavigationItemHost with a single default NavigationItem, created once for each
        /// fragment instance and never replaced.
        /// </summary>
        public NavigationItem NavigationItem { get; } = new NavigationItem();
    }
}
