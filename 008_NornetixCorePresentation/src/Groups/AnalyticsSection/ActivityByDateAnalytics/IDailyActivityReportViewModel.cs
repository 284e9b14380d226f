/*
 * Base daily activity report, made of a title, a report type and a Fetch call.
 */
using Nornetix.Core.Data.PassStatistics;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics
{
    public interface IDailyActivityReportViewModel
    {
        void Fetch();
        string Title { get; }
        DailyActivityReportType ReportType { get; }
    }
}
