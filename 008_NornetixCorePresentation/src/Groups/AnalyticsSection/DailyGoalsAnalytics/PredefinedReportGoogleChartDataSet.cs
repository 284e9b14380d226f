/*
 * Returns the fixed strings given at construction for any columns passed in, without looking at
 * them.
 */
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;

public class PredefinedReportGoogleChartDataSet : IReportGoogleChartDataSet
{
    private readonly string[] items;

    public PredefinedReportGoogleChartDataSet(params string[] items)
    {
        this.items = items;
    }

    public IEnumerable<string> GetDescriptions(ChartRowDescription[] columns)
    {
        return items;
    }
}
