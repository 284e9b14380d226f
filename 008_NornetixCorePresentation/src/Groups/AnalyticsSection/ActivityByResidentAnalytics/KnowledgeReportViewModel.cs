/*
 * Loads the knowledge report for one group and exposes each returned period as a nested
 * ActivityByResidentPeriodViewModel. Each period has one chart and a list of residents who did not
 * take it. Fetching follows the same wrapped chain as the other reports: the API result replaces
 * Periods in full, and Fetch and Reload invoke the single fetch method. Unlike the combined
 * report, each period also receives the navigation service, so resident rows get it.
 */
using Nornetix.Core.Data.PassStatistics;
using System.Globalization;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;

public class KnowledgeReportViewModel : IReportViewModel
{
    /// <summary>
    /// Empty until a fetch completes; a caller reading it earlier sees zero periods, not null.
    /// </summary>
    public ActivityByResidentPeriodViewModel[] Periods { get; private set; } = Array.Empty<ActivityByResidentPeriodViewModel>();

    public KnowledgeReportViewModel(
        Reference<int> groupId,
        IApiService api, 
        ITenantProvider tenant,
        CompositeDisposable subscriptions,
        INavigationService navigation)
    {
        ReportType = ActivityByResidentReportType.Knowledge;

        // The first Log message is built once from groupId at construction, while the later lambda
        // form is evaluated each time it logs.
        fetch = IAsyncMethod.Create(async ct=>
        {
            var data = await api.PassAnalytics.GetActivityByResidentChartsForKnowledge(
                tenant.Current.Id,
                groupId.Value!,
                false,
                ct);

            Periods = data
                .Select(period => new ActivityByResidentPeriodViewModel(
                    period,
                    navigation,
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
    private readonly BehaviorSubject<bool> failed = new (false);
    private readonly BehaviorSubject<bool> isBusy = new (true);

    public void Fetch()
    {
        fetch.InvokeAsync();
    }

    /// <summary>
    /// Adds nothing beyond Fetch; it reuses the same wrapped method and so shares its run-once
    /// handling.
    /// </summary>
    public void Reload()
    {
        Fetch();
    }

    public string Title { get; }
    public ActivityByResidentReportType ReportType { get; }
    public IObservable<bool> Failed => failed;
    public IObservable<bool> IsBusy => isBusy;

    /// <summary>
    /// Holds one month of knowledge data, fixed in the constructor and never refreshed, so a new
    /// fetch creates new instances instead.
    /// </summary>
    public class ActivityByResidentPeriodViewModel : IReportSectionWithResidentsViewModel
    {
        private readonly ActivityByResidentPeriodData data;

        public ActivityByResidentPeriodViewModel(ActivityByResidentPeriodData data, INavigationService navigation,
            CompositeDisposable subscriptions)
        {
            this.data = data;
            // The heading is a literal already in capitals, unlike the eval period headings, which
            // are upper-cased at runtime.
            NotEnteredResidents = new()
            {
                Title = "NOT TAKEN",
                
                Residents = data.NotEnteredUsers
                    .Select(x => new ResidentViewModel(x, navigation))
                    .ToArray()
            };
            ResidentsChart = new(
                BarChartViewModel.Style.OriginWithLegend,
                subscriptions);

            ResidentsChart.Set(
                data.Description,
                data.Data);
        }

        public BarChartViewModel ResidentsChart { get; }
        public ResidentsSectionViewModel NotEnteredResidents { get; }
        /// <summary>
        /// The day is fixed at 1, so only the year and month matter; month 1 formats as "JAN" in
        /// the invariant culture.
        /// </summary>
        public string Title => new DateTime(data.Year, data.Month, 1)
            .ToString("MMM", CultureInfo.InvariantCulture)
            .ToUpper();
    }
}
