/*
 * Builds the Activity By Date screen as a scrolling stack: a space, the pass title, the report
 * drop-down bound to ViewModel.Menu, and a DynamicPagesLayout that shows a view for the report
 * picked in that menu. Report chooses each page's view by the report's interface. A
 * multi-dimensional report gets its own dimension selector and a second DynamicPagesLayout of
 * charts, a chart report gets one chart, and anything else gets an empty stack. Each view's
 * bindings go into the CompositeDisposable it is handed: the screen's Subscriptions at the top,
 * and each page's own at the nested levels.
 */
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Groups.Analytics.Controls;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Reply;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Disposables;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Features.Groups.Analytics
{
    /// <summary>
    /// Activity By Date: the group's pass, the report picked from those the server offers for the
    /// group, and its chart with the time grouping and the previous and next periods; the summary
    /// report also offers its dimensions (units, time), each with its own chart.
    /// </summary>
    [NavigatableFragment(typeof(ActivityByDateStatisticsViewModel))]
    public class ActivityByDateStatisticsFragment : ReactiveFragment<ActivityByDateStatisticsViewModel>, INavigationItemHost
    {
        /// <summary>
        /// The navigation item this screen exposes to its host.
        /// </summary>
        public NavigationItem NavigationItem { get; } = new NavigationItem();

        /// <summary>
        /// The whole layout is built in one expression. Each bound view is applied to a disposable
        /// here, so the bindings end with that disposable.
        /// </summary>
        public override View CreateView() =>
            new ScrollLayout(Context)
            {
                Item = new VerticalStackView(Context)
                {
                    Items = new View[]
                    {
                        8.Dp().OfSpace(Context),
                        new PassTitleView()
                            .BehaviorFor(ViewModel.PassTitle)
                            .Apply(Subscriptions),
                        new SingleLineTitledDropDownView(Context)
                            .SetAutomationId("report")
                            .BindWith(ViewModel.Menu, Subscriptions, ChildFragmentManager),
                        8.Dp().OfSpace(Context),
                        new DynamicPagesLayout<IDailyActivityReportViewModel>(Context, Subscriptions)
                        {
                            HorizontalMargin = 16.Dp(),
                            Source = ViewModel.Menu,
                            Items = Report
                        }
                    }
                }
            };

        /// <summary>
        /// The arms are tried in order, so a report that implements both interfaces takes the
        /// multi-dimensional arm and gets the dimension selector.
        /// </summary>
        private View Report(IDailyActivityReportViewModel report, CompositeDisposable s) => report switch
        {
            IMultiDimensionalDailyActivityReportViewModel multi => new VerticalStackView(Context)
            {
                Items = new View[]
                {
                    new HorizontalSelectionView(Context)
                        .SetAutomationId("dimensions")
                        .ApplyStyle(ActivityChartStyle.Default.Dimensions)
                        .BehaviorFor(multi.Menu)
                        .Apply(s),
                    8.Dp().OfSpace(Context),
                    new DynamicPagesLayout<DimensionalDailyActivityReportViewModel>(Context, s)
                    {
                        Source = multi.Menu,
                        Items = (dimension, ds) => Chart(Context, dimension, ds)
                    }
                }
            },
            IDailyActivityReportChartViewModel chart => Chart(Context, chart, s),
            _ => new VerticalStackView(Context)
        };

        /// <summary>
        /// A report's chart: the time grouping above it, the previous and next periods under it.
        /// </summary>
        private static View Chart(Context context, IDailyActivityReportChartViewModel chart, CompositeDisposable s) =>
            new VerticalStackView(context)
            {
                Spacing = 8.Dp(),
                Items = new View[]
                {
                    new HorizontalSelectionView(context)
                        .SetAutomationId("displayed_time")
                        .ApplyStyle(ActivityChartStyle.Default.Periods)
                        .BehaviorFor(chart.DisplayedTime)
                        .Apply(s),
                    new GoogleChartView(context)
                        .BehaviorFor(chart.Chart)
                        .Apply(s)
                        .WithFrame(x => x.WidthOfParent().Height(300.Dp())),
                    new EquallyDistributedHorizontalStackView(context)
                    {
                        Spacing = 8.Dp(),
                        Items = new View[]
                        {
                            new AppCompatButton(context)
                                .BehaviorFor(chart.Prev, ButtonStyle.SecondaryWhite, ButtonStyle.Disabled)
                                .Apply(s),
                            new AppCompatButton(context)
                                .BehaviorFor(chart.Next, ButtonStyle.SecondaryWhite, ButtonStyle.Disabled)
                                .Apply(s)
                        }
                    }
                }
            };
    }
}
