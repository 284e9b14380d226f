/*
 * Supplies learning-time data for the base monthly report over sixteen months and labels it as the
 * Time report; apart from the API call and the type it matches the self-mastery report.
 */
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Data.RangeModels;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics.Reports.SelfMasteryAndTime
{
  public class TimeReportViewModel : PredefinedPeriodsReportViewModel
  {
    private readonly IApiService api;
    private readonly ITenantProvider tenant;

    public TimeReportViewModel(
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
    /// The tenant id is read at call time, and months is the 16 passed to the base constructor.
    /// </summary>
    protected override Task<ActivityByResidentPeriodData[]> GetDataAsync(int groupId, int months, CancellationToken ct)
      => api.PassAnalytics.GetActivityByResidentChartsForLearningTime(tenant.Current.Id, groupId, months, ct);
  
    /// <summary>
    /// Through the base Title, this value decides the heading the report shows.
    /// </summary>
    public override ActivityByResidentReportType ReportType => ActivityByResidentReportType.Time;
  }
}
