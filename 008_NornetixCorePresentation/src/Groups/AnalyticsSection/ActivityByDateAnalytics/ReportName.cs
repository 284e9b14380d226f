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
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.TestMaster => "TestMaster",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.PatientCare => "Patient Care Activity",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.EvalMaster => "EvalMaster",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Combined => "Combined",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Notifications => "Notifications",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.CTP => "CTP",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Procedure => "Procedure",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.KA => "Knowledge Activity",
                _ => "N/A"
            };
        }
    }
}
