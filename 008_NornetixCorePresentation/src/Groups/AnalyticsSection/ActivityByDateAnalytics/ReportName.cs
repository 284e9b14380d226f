/*
 * Turns a report type into the title shown for it; the multi-dimensional report model uses it for
 * its Title. The mapping is a fixed table of display strings, one per listed report type.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics
{
    public class ReportName : IString
    {
        /// <summary>
        /// The report type whose title is produced; it is stored as given and never changes.
        /// </summary>
        private readonly Nornetix.Core.Data.PassStatistics.DailyActivityReportType type;

        public ReportName(Nornetix.Core.Data.PassStatistics.DailyActivityReportType type)
        {
            this.type = type;
        }

        public override string ToString()
        {
            // Any report type without its own arm maps to N/A, including values outside the
            // declared ones that are cast to the enum. A new report type therefore needs a new arm
            // here, or its report title shows N/A.
            return type switch
            {
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Mse => "TestMaster",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.CptCode => "Patient Care Activity",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Eval => "EvalMaster",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Combined => "Combined",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Notifications => "Notifications",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Procedure => "Procedure",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.Knowledge => "Knowledge Activity",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.AverageActivitySummary => "Average Activity Summary",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.AverageActivityTimeValue => "Average Activity Time",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.AverageActivityByUser => "Average Activity By User",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.AverageActivityByUserGroupLevel => "Average Activity By Level",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.AverageActivityByPass => "Average Activity By Pass",
                Nornetix.Core.Data.PassStatistics.DailyActivityReportType.AverageActivityByDay => "Average Activity By Day",
                _ => "N/A"
            };
        }
    }
}
