/*
 * Builds a scrollable page with a pass title, previous and next window buttons, and three
 * fixed-height charts under headers. CreateView binds every control into the fragment's
 * Subscriptions, so they all share the fragment's lifetime. The Prev and Next commands move the
 * window. The three chart view models come from the same fragment view model, so each chart
 * redraws from its own data when the window changes.
 */
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Groups.Analytics.Controls;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

namespace Nornetix.UI.Droid.Features.Groups.Analytics
{
    /// <summary>
    /// The daily goals' reading charts of a pass (overall, learning, reinforcement) over one window
    /// of days, with the previous and next windows.
    /// </summary>
    [NavigatableFragment(typeof(DailyGoalsChartsViewModel))]
    public class DailyGoalsChartsFragment : ReactiveFragment<DailyGoalsChartsViewModel>, INavigationItemHost
    {
        /// <summary>
        /// Created once per fragment and exposed through INavigationItemHost.
        /// </summary>
        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View CreateView() =>
            new ScrollLayout(Context)
            {
                Item = new VerticalStackView(Context)
                {
                    Spacing = 8.Dp(),
                    Items = new View[]
                    {
                        new PassTitleView()
                            .BehaviorFor(ViewModel.PassTitle)
                            .Apply(Subscriptions),
                        new EquallyDistributedHorizontalStackView(Context)
                        {
                            Spacing = 8.Dp(),
                            Items = new View[]
                            {
                                new AppCompatButton(Context)
                                    .BehaviorFor(ViewModel.Prev, ButtonStyle.SecondaryWhite, ButtonStyle.Disabled)
                                    .Apply(Subscriptions),
                                new AppCompatButton(Context)
                                    .BehaviorFor(ViewModel.Next, ButtonStyle.SecondaryWhite, ButtonStyle.Disabled)
                                    .Apply(Subscriptions)
                            }
                        },
                        Chart(GetString(Resource.String.daily_goals_chart_overall), ViewModel.Overall),
                        Chart(GetString(Resource.String.daily_goals_chart_learning), ViewModel.Learning),
                        Chart(GetString(Resource.String.daily_goals_chart_reinforcement), ViewModel.Reinforcement)
                    }
                }
            };

        /// <summary>
        /// Wraps one chart under a styled header. The chart fills the width at a fixed 300dp,
        /// because inside a scroll layout a chart has no height of its own to take.
        /// </summary>
        private View Chart(string title, IGoogleChartViewModel chart) =>
            new VerticalStackView(Context)
            {
                Items = new View[]
                {
                    new HeaderBoxView
                        {
                            Item = new AppCompatTextView(Context)
                                .Set(title)
                                .ApplyStyle(HeaderStyle.Default.Title)
                        }
                        .ApplyStyle(HeaderStyle.Default.Background),
                    new GoogleChartView(Context)
                        .BehaviorFor(chart)
                        .Apply(Subscriptions)
                        .WithFrame(x => x.WidthOfParent().Height(300.Dp()))
                }
            };
    }
}
