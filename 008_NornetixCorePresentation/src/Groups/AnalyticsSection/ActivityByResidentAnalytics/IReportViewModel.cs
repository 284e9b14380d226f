/*
 * Activity-by-resident report identified by its report type, with a Fetch call.
 */
using Nornetix.Core.Data.PassStatistics;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics
{
    public interface IReportViewModel
    {
        ActivityByResidentReportType ReportType { get; }
        void Fetch();
    }
}
