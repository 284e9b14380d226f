/*
 * Supplies the points-system data for the base monthly report, asks for sixteen months and labels
 * the report as SelfMastery.
 */
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Http;
using Nornetix.CrossCutting.Data.Primitives;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics.Reports.SelfMasteryAndTime
{
  public class SelfMasteryReportViewModel : PredefinedPeriodsReportViewModel
  {
    private readonly IApiService api;
    private readonly ITenantProvider tenant;

    public SelfMasteryReportViewModel(
      Reference<int> groupId,
      IApiService api,
      ITenantProvider tenant,
      CompositeDisposable subscriptions,
      IDateTime now,
      INavigationService navigation
    ) : base(groupId, subscriptions, now, navigation, 16)
    {
      this.api = api;
      this.tenant = tenant;
    }

    /// <summary>
    /// Reads tenant.Current.Id on each call, so a tenant change between loads is used by the next
    /// request; months arrives from the base as 16.
    /// </summary>
    protected override Task<ActivityByResidentPeriodData[]> GetDataAsync(int groupId, int months, CancellationToken ct)
      => api.PassAnalytics.GetActivityByResidentChartsForPointsSystem( tenant.Current.Id, groupId, months, ct);
  
    /// <summary>
    /// This type also feeds the base Title through ReportName.
    /// </summary>
    public override ActivityByResidentReportType ReportType => ActivityByResidentReportType.SelfMastery;
  }
}
