/*
 * Shows one Activity By Residents report as a stack of period sections that is rebuilt each time
 * the report stops being busy. BehaviorFor subscribes to IsBusy and, on each false value, posts a
 * rebuild to the view's message queue. Periods turns whichever report type it is given into a
 * common Period list. Section turns each Period into a header, its charts and its lists of
 * residents with message buttons. The charts and buttons of one rebuild share one
 * CompositeDisposable, and a SerialDisposable swaps that scope out at the next rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics.Reports.SelfMasteryAndTime;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    /// <summary>
    /// One report of Activity By Residents, fetched when its page shows: a section per period (the
    /// month's title, its charts, and the residents or faculties who entered nothing, each with
    /// its send-a-message button), rebuilt each time the report's load ends (or at once when it has
    /// already ended).
    /// </summary>
    public class ActivityByResidentReportView : VerticalStackView, IBindable<ActivityByResidentReportView, IReportViewModel>
    {
        public ActivityByResidentReportView(Context? context = null) : base(context.SelfOrCurrent())
        {
            Spacing = 8.Dp();
        }

        public BehaviorSet<IReportViewModel, ActivityByResidentReportView> BehaviorFor(IReportViewModel viewModel) =>
            new BehaviorSet<IReportViewModel, ActivityByResidentReportView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    // Holds the disposables of the sections now shown. Assigning a new value to a
                    // SerialDisposable disposes the old one, so the previous sections' charts and
                    // buttons stop listening before the new ones bind. Tying it to s disposes the
                    // last set when the behavior ends.
                    var periods = new SerialDisposable().InScopeOf(s);
                    // Each false value starts a full rebuild, so a report that reports false twice
                    // is built twice; true values do nothing. Post defers the rebuild to the UI
                    // thread's queue, whatever thread the observable emits on.
                    IsBusy(vm)
                        .Where(busy => !busy)
                        .Subscribe(_ => v.Post(() =>
                        {
                            var scope = new CompositeDisposable();
                            // The new scope is installed before any new view binds into it, so no
                            // new subscription is disposed by the swap.
                            periods.Disposable = scope;
                            v.RemoveAllViews();
                            // Items is replaced with the new sections after the old children are
                            // removed, so no old section stays on screen.
                            v.Items = Periods(vm).Select(period => v.Section(period, scope)).ToArray();
                        }))
                        .InScopeOf(s);
                });

        /// <summary>
        /// The specific report types are tested before the ILoadable case, so a type that matches
        /// both uses its own IsBusy. Any other type yields a single false, which builds the
        /// sections once at once.
        /// </summary>
        private static IObservable<bool> IsBusy(IReportViewModel report) => report switch
        {
            CombinedReportViewModel x => x.IsBusy,
            KnowledgeReportViewModel x => x.IsBusy,
            PatientCareActivityReportViewModel x => x.IsBusy,
            EvalMasterReportViewModel x => x.IsBusy,
            NotificationsReportViewModel x => x.IsBusy,
            ILoadable x => x.IsBusy,
            _ => Observable.Return(false),
        };

        /// <summary>
        /// Combined and notifications reports give one bar chart and no resident lists. The
        /// resident-based reports give the residents chart and the not-entered residents. The
        /// faculty-based reports give four charts and two lists. An unknown type gives no periods,
        /// which leaves the view empty after the rebuild.
        /// </summary>
        private static IEnumerable<Period> Periods(IReportViewModel report) => report switch
        {
            CombinedReportViewModel x => x.Periods.Select(p => new Period(p.Title, new[] { p.BarChart })),
            NotificationsReportViewModel x => x.Periods.Select(p => new Period(p.Title, new[] { p.BarChart })),
            KnowledgeReportViewModel x => x.Periods.Select(Residents),
            PredefinedPeriodsReportViewModel x => x.Periods.Select(Residents),
            Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics.SelfMasteryReportViewModel x => x.Periods.Select(Residents),
            PatientCareActivityReportViewModel x => x.Periods.Select(Faculties),
            EvalMasterReportViewModel x => x.Periods.Select(Faculties),
            _ => Enumerable.Empty<Period>(),
        };

        private static Period Residents(IReportSectionWithResidentsViewModel p) =>
            new(p.Title, new[] { p.ResidentsChart }, p.NotEnteredResidents);

        private static Period Faculties(IReportSectionWithFacultiesViewModel p) =>
            new(p.Title, new[] { p.ResidentsChart, p.FacultiesChart, p.FacultiesHoursChart, p.FacultiesPendingChart }, p.NotEnteredResidents, p.NotGradedFaculties);

        private View Section(Period period, CompositeDisposable scope)
        {
            var items = new List<View>
            {
                new HeaderBoxView
                    {
                        Item = new AppCompatTextView(Context)
                            .Set(period.Title)
                            .ApplyStyle(HeaderStyle.Default.Title)
                    }
                    .ApplyStyle(HeaderStyle.Default.Background),
            };
            // Null charts are skipped, so a period whose view model lacks one of its four charts
            // still renders the others.
            items.AddRange(period.Charts.Where(chart => chart != null).Select(chart => new GoogleChartView(Context)
                .BehaviorFor(chart)
                .Apply(scope)));
            // A list with no residents is dropped entirely, its title included, so an empty list
            // does not show a heading.
            foreach (var section in period.Sections.Where(x => x != null && x.Residents.Length > 0))
            {
                // The list's title comes from the ResidentsSectionViewModel itself, not from the
                // period.
                items.Add(new AppCompatTextView(Context).Set(section.Title).ApplyStyle(LabelStyle.MessageEditorSectionTitle));
                items.AddRange(section.Residents.Select(resident => new RowLayoutView
                {
                    Items = new RowLayoutView.Cells()
                        .LeftCenterVertical(new AppCompatTextView(Context).Set(resident.Name))
                        .RightCenterVertical(new AppCompatButton(Context)
                            .BehaviorFor(resident.SendMessage, ButtonStyle.SecondaryWhite, ButtonStyle.Disabled)
                            .Apply(scope))
                }));
            }

            return new VerticalStackView(Context) { Spacing = 8.Dp(), Items = items.ToArray() };
        }

        /// <summary>
        /// Sections is a params array, so the single-chart reports that pass no list get an empty
        /// array rather than null.
        /// </summary>
        private record Period(string Title, BarChartViewModel[] Charts, params ResidentsSectionViewModel[] Sections);
    }
}
