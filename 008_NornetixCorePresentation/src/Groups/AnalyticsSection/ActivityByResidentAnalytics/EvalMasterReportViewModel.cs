/*
 * Loads the eval master report for one group and exposes one DefaultPeriodWithFacultiesViewModel
 * per returned period. The constructor wraps the API call with logging, loader, error and run-once
 * handling, then FailSafe, and Fetch and Reload both invoke it. Periods starts empty and is
 * replaced in full when a fetch completes, so earlier period view models are dropped rather than
 * updated.
 */
using Nornetix.Core.Data.PassStatistics;
using Nornetix.CrossCutting.Data;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;

public class EvalMasterReportViewModel : IReportViewModel
{
    public DefaultPeriodWithFacultiesViewModel[] Periods { get; private set; } = Array.Empty<DefaultPeriodWithFacultiesViewModel>();

    public EvalMasterReportViewModel(
        Reference<int> groupId,
        IApiService api, 
        ITenantProvider tenant,
        CompositeDisposable subscriptions,
        INavigationService navigation)
    {
        ReportType  = ActivityByResidentReportType.Eval;

        // The tenant and group are read when the call runs, so the request uses whichever tenant
        // is current at the time Fetch is invoked.
        fetch = IAsyncMethod.Create(async ct=>
        {
            var data = await api.PassAnalytics.GetActivityByResidentChartsForEvalMaster(
                tenant.Current.Id,
                groupId.Value!,
                false,
                ct);

            Periods = data
                .Select(period => new DefaultPeriodWithFacultiesViewModel(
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
    /// <summary>
    /// isBusy starts true and failed starts false. Both subjects go to the wrapper chain and are
    /// exposed read-only through IsBusy and Failed.
    /// </summary>
    private readonly BehaviorSubject<bool> isBusy = new (true);

    public void Fetch()
    {
        fetch.InvokeAsync();
    }

    public void Reload()
    {
        Fetch();
    }

    public string Title { get; }
    public ActivityByResidentReportType ReportType { get; }
    public IObservable<bool> Failed => failed;
    public IObservable<bool> IsBusy => isBusy;
}
