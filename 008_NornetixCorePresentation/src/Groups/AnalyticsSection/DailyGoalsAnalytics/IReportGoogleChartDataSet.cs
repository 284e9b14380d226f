/*
 * Turns an array of chart row descriptions into a sequence of description strings.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics
{
    public interface IReportGoogleChartDataSet
    {
        IEnumerable<string> GetDescriptions(UniversalCharts.ChartRowDescription[] columns);
    }
}
