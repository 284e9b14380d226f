using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Http;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics
{
    /// <summary>
    /// The analytics screen a list of daily activity reports is asked for.
    /// </summary>
    public enum DailyActivityReportCapability
    {
        ActivityByDate
    }

    /// <summary>
    /// Asks the server which daily activity reports a group supports for one capability.
    /// </summary>
    public class GetDailyActivityReports
    {
        private readonly IApiService api;

        public GetDailyActivityReports(IApiService api)
        {
            this.api = api;
        }

        public DailyActivityReportCapability Capability { get; set; }

        public int GroupId { get; set; }

        public Task<DailyActivityReportType[]> Invoke(CancellationToken ct)
        {
            return api.PassAnalytics.GetActivityByDateReportTypes(Tenant.Current.Id, GroupId, ct);
        }
    }
}
