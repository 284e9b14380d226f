/*
 * Builds a self-mastery report of resident activity for one group across MonthsDisplayed months.
 * The constructor creates one period view model per month, starting at the current month and going
 * back in time. It then wraps a single API request, which returns data for every month at once, in
 * a chain of logging, loader, error, run-once-if-success and fail-safe wrappers. The busy and
 * failed subjects are shared with that chain, and each period picks its own month from the shared
 * result.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Data.RangeModels;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;

public class SelfMasteryReportViewModel : IReportViewModel, IReloadable, ILoadable
{
    const int MonthsDisplayed = 16;
    public SelfMasteryReportViewModel(
        Reference<int> groupId,
        IApiService api, 
        ITenantProvider tenant, 
        CompositeDisposable subscriptions,
        IDateTime now,
        INavigationService navigation)
    {
        ReportType = ActivityByResidentReportType.SelfMastery;
        // Each integer offset is subtracted as months from now, so offset 0 is the current month
        // and offset 3 in May is February.
        Periods = $"[0, {MonthsDisplayed})"
            .EnumerateIntegers()
            .Select(backInTime => now.DateTime.AddMonths(-backInTime))
            .Select(date => new ActivityByResidentPeriodViewModel(new RawDateTime(date), navigation, subscriptions))
            .ToArray();
        fetch = IAsyncMethod
            .Create(async ct =>
            {
                // The same MonthsDisplayed count goes to the server so its result covers the
                // months that the periods expect.
                var chartData = await api.PassAnalytics.GetActivityByResidentChartsForPointsSystem(tenant.Current.Id, groupId.Value, MonthsDisplayed, ct);

                Periods.ForEach(period =>
                {
                    // Every period receives the whole array and selects its own entry, so the
                    // order of the returned data does not matter.
                    period.Set(chartData);
                });
            })
            .Log($"Loading data for {groupId}")
            .ShowLoader(isBusy)
            .ShowError(failed)
            .RunOnceIfSuccess()
            .Log(() => $"Fetch graph data for {groupId} {ReportType}")
            .FailSafe();
        Title = new ReportName(ReportType).ToString();
    }

    public void Fetch()
    {
        fetch.InvokeAsync();
    }

    /// <summary>
    /// This runs through the same wrapped method as Fetch, so the run-once-if-success wrapper also
    /// governs reloads.
    /// </summary>
    public void Reload()
    {
        Fetch();
    }

    public string Title { get; }
    public ActivityByResidentPeriodViewModel[] Periods { get; }
    public ActivityByResidentReportType ReportType { get; }

    public class ActivityByResidentPeriodViewModel : IReportSectionWithResidentsViewModel
    {
        readonly IDateTime period;
        readonly INavigationService navigation;

        public ResidentsSectionViewModel NotEnteredResidents { get; } = new()
        {
            Title = "NOT TAKEN"
        };

        public ActivityByResidentPeriodViewModel(
            IDateTime period,
            INavigationService navigation,
            CompositeDisposable subscriptions)
        {
            this.period = period;
            this.navigation = navigation;
            ResidentsChart = new BarChartViewModel(BarChartViewModel.Style.Origin, subscriptions);
        }

        public BarChartViewModel ResidentsChart { get; }

        /// <summary>
        /// The day is fixed to 1, so only year and month matter; in invariant culture May gives
        /// "MAY".
        /// </summary>
        public string Title => new DateTime(period.DateTime.Year, period.DateTime.Month, 1).ToString("MMM", System.Globalization.CultureInfo.InvariantCulture).ToUpper();
        public ActivityByResidentPeriodViewModel Set(ActivityByResidentPeriodData[] data)
        {
            var result = data.FirstOrDefault(x => x.Year == period.DateTime.Year && x.Month == period.DateTime.Month);
            // A month missing from the response leaves this period's chart and resident list as
            // they were.
            if (result is not null)
            {
                Set(result);
            }
            return this;
        }

        public ActivityByResidentPeriodViewModel Set(ActivityByResidentPeriodData data)
        {
            NotEnteredResidents.Residents = data.NotEnteredUsers.Select(x => new ResidentViewModel(x, navigation)).ToArray();
            ResidentsChart.Set(data.Description, data.Data);
            return this;
        }
    }

    public IObservable<bool> Failed => failed;
    public IObservable<bool> IsBusy => isBusy;
    readonly FailSafeAsyncMethod fetch;
    readonly BehaviorSubject<bool> failed = new(false);
    /// <summary>
    /// This starts true so the loader shows before the first fetch completes.
    /// </summary>
    readonly BehaviorSubject<bool> isBusy = new(true);
}
