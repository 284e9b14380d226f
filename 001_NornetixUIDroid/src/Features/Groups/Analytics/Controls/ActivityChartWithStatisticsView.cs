/*
 * Stacks a resident's activity chart under two selectors and over two statistics records, and
 * binds all five to one chart view model. The constructor captures each child through As(out
 * field) so that BehaviorFor can reach it later. BehaviorFor passes the dimension and period
 * selections and the two statistics records to their own child views. The chart itself receives
 * the whole view model. Every child binds into the same scope s, so ending the behavior unbinds
 * them all together.
 */
using System;
using System.Reactive.Linq;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts.ActivityStatistics;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Person;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    /// <summary>
    /// A resident's activity chart with its selectors (dimension and period) above it and the
    /// rank statistics of the previous period and of all time under it.
    /// </summary>
    public class ActivityChartWithStatisticsView : VerticalStackView, IBindable<ActivityChartWithStatisticsView, ActivityChartViewModel>
    {
        private readonly HorizontalSelectionView dimensions;
        private readonly HorizontalSelectionView periods;
        private readonly ActivityChartView chart;
        private readonly StatisticsRecordView previousPeriod;
        private readonly StatisticsRecordView total;

        /// <summary>
        /// The order of Items is the order on screen: dimensions, periods, chart, previous period,
        /// then all time.
        /// </summary>
        public ActivityChartWithStatisticsView(Context? context = null) : base(context.SelfOrCurrent())
        {
            Spacing = 8.Dp();
            Items = new View[]
            {
                new HorizontalSelectionView(Context)
                    .As(out dimensions)
                    .ApplyStyle(ActivityChartStyle.Default.Dimensions),
                new HorizontalSelectionView(Context)
                    .As(out periods)
                    .ApplyStyle(ActivityChartStyle.Default.Periods),
                new ActivityChartView(Context).As(out chart),
                new StatisticsRecordView(Context).As(out previousPeriod),
                new StatisticsRecordView(Context).As(out total)
            };
        }

        public BehaviorSet<ActivityChartViewModel, ActivityChartWithStatisticsView> BehaviorFor(ActivityChartViewModel viewModel) =>
            new BehaviorSet<ActivityChartViewModel, ActivityChartWithStatisticsView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    v.dimensions.BehaviorFor(vm.Dimensions).Apply(s);
                    v.periods.BehaviorFor(vm.Periods).Apply(s);
                    // The chart gets the whole ActivityChartViewModel rather than one of its
                    // parts, unlike the other children.
                    v.chart.BehaviorFor(vm).Apply(s);
                    v.previousPeriod.BehaviorFor(vm.PreviousPeriodStatistics).Apply(s);
                    v.total.BehaviorFor(vm.TotalStatistics).Apply(s);
                });

        /// <summary>
        /// One statistics record: its title, the rank out of all ranks with the trend, and the
        /// additional info while it is to be shown.
        /// </summary>
        public class StatisticsRecordView : VerticalStackView, IBindable<StatisticsRecordView, IActivityStatisticsRecordViewModel>
        {
            private readonly AppCompatTextView title;
            private readonly AppCompatTextView rank;
            private readonly AppCompatTextView additionalInfo;

            public StatisticsRecordView(Context? context = null) : base(context.SelfOrCurrent())
            {
                Spacing = 4.Dp();
                Items = new View[]
                {
                    new AppCompatTextView(Context).As(out title).ApplyStyle(LabelStyle.MessageEditorSectionTitle),
                    new AppCompatTextView(Context).As(out rank),
                    new AppCompatTextView(Context).As(out additionalInfo).Multiline()
                };
            }

            /// <summary>
            /// Binds the title and the additional info as text. It builds the rank line from three
            /// observables and drives the info's visibility from a fourth, all in scope s.
            /// </summary>
            public BehaviorSet<IActivityStatisticsRecordViewModel, StatisticsRecordView> BehaviorFor(IActivityStatisticsRecordViewModel viewModel) =>
                new BehaviorSet<IActivityStatisticsRecordViewModel, StatisticsRecordView>(viewModel, this)
                    .With((vm, v, s) =>
                    {
                        v.title.Behavior(vm.Title, s, new BindTitle());
                        // CombineLatest emits nothing until CurrentRank, TotalRanks and Trend have
                        // each emitted once. After that, any one of them changing rewrites the
                        // line. For example, 3, 12 and Up give "3 / 12 ↑". Down gives a down
                        // arrow, and any other trend gives "3 / 12" with no arrow.
                        vm.CurrentRank
                            .CombineLatest(vm.TotalRanks, vm.Trend, (current, all, trend) =>
                                $"{current} / {all}" + (trend == IActivityStatisticsRecordViewModel.Trends.Up ? " \u2191"
                                    : trend == IActivityStatisticsRecordViewModel.Trends.Down ? " \u2193" : string.Empty))
                            .Subscribe(text => v.rank.Text = text)
                            .InScopeOf(s);
                        v.additionalInfo.Behavior(vm.AdditionalInfo, s, new BindTitle());
                        // Gone, not Invisible, so a hidden info line also gives up its space in
                        // the stack.
                        vm.IsAdditionalInfoDisplayed
                            .Subscribe(displayed => v.additionalInfo.Visibility = displayed ? ViewStates.Visible : ViewStates.Gone)
                            .InScopeOf(s);
                    });
        }
    }
}
