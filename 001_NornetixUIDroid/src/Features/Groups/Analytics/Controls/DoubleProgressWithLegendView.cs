/*
 * Shows a title, a two-ring meter, the meter's legend and a "learned / total" line, stacked with
 * 8dp between them. The constructor creates the four children and keeps them in fields. ApplyStyle
 * styles each child from one DoubleProgressWithLegendStyle. BehaviorFor binds the same children to
 * a DoubleProgressViewModel. Styling and binding are independent, and callers chain them in either
 * order because both return the view.
 */
using System;
using System.Reactive.Linq;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.SmartLearning;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    /// <summary>
    /// A two-ring progress (outer: completion, inner: mastery) under its title, with the legend of
    /// the rings and the learned of total count under it.
    /// </summary>
    public class DoubleProgressWithLegendView : VerticalStackView, IBindable<DoubleProgressWithLegendView, DoubleProgressViewModel>
    {
        private readonly AppCompatTextView title;
        private readonly MeterView chart;
        private readonly DoubleProgressLegendView legend;
        private readonly AppCompatTextView details;

        public DoubleProgressWithLegendView(Context? context = null) : base(context.SelfOrCurrent())
        {
            Spacing = 8.Dp();
            // Every child but the title is sized to its own content and centred horizontally.
            Items = new View[]
            {
                new AppCompatTextView(Context).As(out title).SetAutomationId("title"),
                new MeterView(Context)
                    .As(out chart)
                    .SetAutomationId("chart")
                    .WithRelativeFrame(x => x.WidthOfSelf().HeightOfSelf().CenterHorizontal()),
                new DoubleProgressLegendView(Context)
                    .As(out legend)
                    .WithRelativeFrame(x => x.WidthOfSelf().HeightOfSelf().CenterHorizontal()),
                new AppCompatTextView(Context)
                    .As(out details)
                    .SetAutomationId("details")
                    .WithRelativeFrame(x => x.WidthOfSelf().HeightOfSelf().CenterHorizontal())
            };
        }

        /// <summary>
        /// Returns this so that it can sit inside a fluent construction chain; a later call
        /// overrides an earlier one child by child.
        /// </summary>
        public DoubleProgressWithLegendView ApplyStyle(DoubleProgressWithLegendStyle style)
        {
            title.ApplyStyle(style.Title);
            chart.ApplyStyle(style.Chart);
            legend.ApplyStyle(style.Legend);
            details.ApplyStyle(style.Details);
            return this;
        }

        public BehaviorSet<DoubleProgressViewModel, DoubleProgressWithLegendView> BehaviorFor(DoubleProgressViewModel viewModel) =>
            new BehaviorSet<DoubleProgressViewModel, DoubleProgressWithLegendView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    // The title is read once when binding and is not observed, so a later change
                    // in the view model does not reach the label.
                    v.title.Text = vm.Title;
                    v.chart.BehaviorFor(vm.Progress).Apply(s);
                    // The legend gets the whole view model, while the meter gets only its
                    // Progress.
                    v.legend.BehaviorFor(vm).Apply(s);
                    // Shows nothing until both Learned and Total have emitted; then, for example,
                    // 7 and 20 show "7 / 20", and either value changing updates the text.
                    vm.Learned
                        .CombineLatest(vm.Total, (learned, total) => $"{learned} / {total}")
                        .Subscribe(text => v.details.Text = text)
                        .InScopeOf(s);
                });
    }
}
