using Nornetix.Core.Data.PassStatistics;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

/// <summary>
/// One value column of a chart: the server's description of it, whether a tooltip column follows
/// it and whether the legend shows it. Alias is the text looked for in the data's own labels.
/// </summary>
public class ChartRowDescription
{
    public ChartRowDescription(ChartRowDescriptionData data)
    {
        Data = data;
        Alias = data.Name ?? string.Empty;
    }

    public ChartRowDescriptionData Data { get; }

    public string Name => Data.Name;

    public string Color => Data.Color;

    public string Type => Data.Type;

    public string Alias { get; set; }

    public bool WithTooltip { get; set; }

    public bool VisibleInLegend { get; set; } = true;
}
