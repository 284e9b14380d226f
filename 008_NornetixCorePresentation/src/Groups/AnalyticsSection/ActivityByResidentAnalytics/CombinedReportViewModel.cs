/*
 * Loads the combined activity-by-resident report for one group and turns each returned month into
 * a bar chart. The constructor builds a wrapped fetch method. That method calls the API with the
 * current tenant and group, maps each period to a PeriodViewModel, and replaces Periods with the
 * result. Fetch and Reload both invoke that one wrapped method, and the busy and failed subjects
 * handed to the wrapper chain are exposed to the view.
 */
using System.Globalization;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.CrossCutting.Data.Primitives;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;

public class CombinedReportViewModel : IReportViewModel
{
    public CombinedReportViewModel(
        Reference<int> groupId,
        IApiService api,
        ITenantProvider tenant,
        CompositeDisposable subscriptions)
    {
        ReportType = ActivityByResidentReportType.Combined;
        // Set to an empty array rather than null, so a view reading Periods before the first fetch
        // gets zero periods.
        Periods = Array.Empty<PeriodViewModel>();

        // The group id is read from the Reference when the fetch runs, not at construction, so a
        // later change to groupId.Value is used by the next call. The first Log message is
        // interpolated once here, while the second takes a lambda and formats its text each time
        // it logs.
        fetch = IAsyncMethod.Create(async ct =>
            {
                var data = await api.PassAnalytics.GetActivityByResidentChartsForCombined(
                    tenant.Current.Id,
                    groupId.Value!,
                    false,
                    ct);

                // The whole array is replaced, so period view models from an earlier fetch are
                // dropped rather than updated.
                Periods = data
                    .Select(period => new PeriodViewModel(
                        new RawDateTime(new DateTime(period.Year, period.Month, 1)),
                        period,
                        subscriptions))
                    .ToArray();
            })
            .Log($"Loading data for {groupId}")
            .ShowLoader(isBusy)
            .ShowError(failed)
            .RunOnceIfSuccess()
            .Log(() => $"Fetch graph data for {groupId} {ReportType}")
            .FailSafe();

        Title = new ReportName(ReportType).ToString();
    }

    private readonly FailSafeAsyncMethod fetch;
    private readonly BehaviorSubject<bool> failed = new(false);
    /// <summary>
    /// Starts true, so a subscriber arriving before the first fetch sees the report as busy;
    /// BehaviorSubject replays its latest value.
    /// </summary>
    private readonly BehaviorSubject<bool> isBusy = new(true);

    public void Fetch()
    {
        fetch.InvokeAsync();
    }

    /// <summary>
    /// Uses the same wrapped method as Fetch, so whatever RunOnceIfSuccess does to repeat calls
    /// applies to reloads too.
    /// </summary>
    public void Reload()
    {
        Fetch();
    }

    public string Title { get; }
    public PeriodViewModel[] Periods { get; private set; }
    public ActivityByResidentReportType ReportType { get; }
    public IObservable<bool> Failed => failed;
    public IObservable<bool> IsBusy => isBusy;

    public class PeriodViewModel
    {
        private readonly IDateTime period;

        public PeriodViewModel(IDateTime period, ActivityByResidentPeriodData data,
            CompositeDisposable subscriptions)
        {
            this.period = period;
            BarChart = new BarChartViewModel(
                BarChartViewModel.Style.OriginWithLegend,
                subscriptions);

            BarChart.Set(data.Description, data.Data);
        }

        public BarChartViewModel BarChart { get; }

        /// <summary>
        /// Only the year and month of the period are used; month 3 gives "MAR" whatever the device
        /// culture.
        /// </summary>
        public string Title =>
            new DateTime(period.DateTime.Year, period.DateTime.Month, 1)
                .ToString("MMM", CultureInfo.InvariantCulture)
                .ToUpper();
    }
}
