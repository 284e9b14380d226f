using Newtonsoft.Json;
using Nornetix.Core.Data.PassStatistics;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

/// <summary>
/// One series entry per column: its colour and whether the legend shows it.
/// </summary>
public class SeriesFromChartRowDescription : ISeries
{
    private readonly ChartRowDescription[] columns;

    public SeriesFromChartRowDescription(ChartRowDescription[] columns)
    {
        this.columns = columns;
    }

    public string Definition()
    {
        return string.Join(",", columns.Select(x =>
            JsonConvert.SerializeObject(new { color = x.Color, visibleInLegend = x.VisibleInLegend })));
    }
}

/// <summary>
/// One series entry per value column of the server's description; label ("string") and
/// "tooltip" columns are no series.
/// </summary>
public class SeriesFromChartRowDescriptionData : ISeries
{
    private readonly List<ChartRowDescriptionData> description;

    public SeriesFromChartRowDescriptionData(List<ChartRowDescriptionData> description)
    {
        this.description = description;
    }

    public string Definition()
    {
        return string.Join(",", description
            .Where(x => x.Type != "string" && x.Type != "tooltip")
            .Select(x => JsonConvert.SerializeObject(new { color = x.Color })));
    }
}
