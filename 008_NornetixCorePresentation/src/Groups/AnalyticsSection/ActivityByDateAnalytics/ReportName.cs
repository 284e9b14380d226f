using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics
{
    /// <summary>
    /// Display name for a report type. Any type not listed shows as "N/A".
    /// </summary>
    public class ReportName : IString
    {
        private readonly Nornetix.Core.Data.PassStatistics.DailyActivityReportType type;

        public ReportName(Nornetix.Core.Data.PassStatistics.DailyActivityReportType type)
        {
            this.type = type;
        }

        public override string ToString()
        {
            return type switch
            {
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Mse => "TestMaster",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.CptCode => "Patient Care Activity",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Eval => "EvalMaster",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Combined => "Combined",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Notifications => "Notifications",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Procedure => "Procedure",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Knowledge => "Knowledge Activity",
                _ => "N/A"
            };
        }
    }
}
