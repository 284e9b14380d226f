/*
 * Read-only analytics queries for one group in a tenant, each cancellable through a
 * CancellationToken. Reports take a day offset, and some have overloads that also take a
 * TimePeriod. Chart queries select their window by a date range, a report type, a period with
 * paging counts, a number of months or a top-five flag. Two report-type lookups list the types the
 * group offers for daily activity and for activity by resident.
 */
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Data.PassStatistics;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Http.Resources
{
    public interface IPassAnalyticsResource
    {
        Task<GroupBasicInfo> GetBasicInfo(string tenant, int groupId, CancellationToken ct);

        Task<IndividualReports> GetIndividualReports(string tenant, int groupId, CancellationToken ct);

        Task<SymeraReport> GetSymeraReport(string tenant, int groupId, int dayOffset, CancellationToken ct);

        /// <summary>
        /// This overload adds a TimePeriod to the day offset, and the three-argument form leaves it
        /// out.
        /// </summary>
        Task<SymeraReport> GetSymeraReport(string tenant, int groupId, int dayOffset, TimePeriod period, CancellationToken ct);

        Task<DailyReadingReport> GetDailyReadingReport(string tenant, int groupId, int dayOffset, CancellationToken ct);

        Task<DailyReadingReport> GetDailyReadingReport(string tenant, int groupId, int dayOffset, TimePeriod period, CancellationToken ct);

        /// <summary>
        /// Unlike the report calls, the chart window here is given as explicit from and to dates.
        /// </summary>
        Task<DailyReadingChartData> GetDailyReadingCharts(string tenant, int groupId, DateTime from, DateTime to, CancellationToken ct);

        Task<DailyActivityReportType[]> GetActivityByDateReportTypes(string tenant, int groupId, CancellationToken ct);

        /// <summary>
        /// The reportType argument is presumably one of the values returned by
        /// GetActivityByDateReportTypes for the same group.
        /// </summary>
        Task<GraphPeriodData> GetDailyActivityCharts(string tenant, int groupId, DailyActivityReportType reportType, CancellationToken ct);

        /// <summary>
        /// The period is combined with the pageSize and total counts supplied by the caller.
        /// </summary>
        Task<ActivityByDateGraphSinglePeriodData> GetDailyActivityTimeCharts(string tenant, int groupId, TimePeriod period, int pageSize, int total, CancellationToken ct);

        /// <summary>
        /// The points-system and learning-time charts span a number of months, while the later
        /// resident charts take an isTop5 flag instead.
        /// </summary>
        Task<ActivityByResidentPeriodData[]> GetActivityByResidentChartsForPointsSystem(string tenant, int groupId, int numberOfMonths, CancellationToken ct);

        Task<ActivityByResidentPeriodData[]> GetActivityByResidentChartsForLearningTime(string tenant, int groupId, int numberOfMonths, CancellationToken ct);

        Task<ActivityByResidentPeriodData[]> GetActivityByResidentChartsForCombined(string tenant, int groupId, bool isTop5, CancellationToken ct);

        Task<ActivityByResidentPeriodData[]> GetActivityByResidentChartsForKnowledge(string tenant, int groupId, bool isTop5, CancellationToken ct);

        /// <summary>
        /// The EvalMaster and patient-care charts return a faculty-aware data type, while the other
        /// resident charts return ActivityByResidentPeriodData.
        /// </summary>
        Task<ActivityByResidentWithFacultyPeriodData[]> GetActivityByResidentChartsForEvalMaster(string tenant, int groupId, bool isTop5, CancellationToken ct);

        Task<ActivityByResidentWithFacultyPeriodData[]> GetActivityByResidentChartsForPatientCareActivity(string tenant, int groupId, bool isTop5, CancellationToken ct);

        Task<ActivityByResidentPeriodData[]> GetActivityByResidentChartsForNotifications(string tenant, int groupId, bool isTop5, CancellationToken ct);

        Task<ActivityByResidentReportType[]> GetActivityByResidentReportTypes(string tenant, int groupId, CancellationToken ct);
    }
}
