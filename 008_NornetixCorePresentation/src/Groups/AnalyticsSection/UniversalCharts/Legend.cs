using Nornetix.Core.Data.PassStatistics;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

/// <summary>
/// A legend above the chart, one line for every three value columns.
/// </summary>
public class Legend : ILegend
{
    private const int LineHeight = 20;
    private const int ItemsPerLine = 3;
    private readonly int lines;

    public Legend(List<ChartRowDescriptionData> description)
    {
        var items = description.Count(x => x.Type != "string" && x.Type != "tooltip");
        lines = Math.Max(1, (items + ItemsPerLine - 1) / ItemsPerLine);
    }

    public int LegendAreaHeight => lines * LineHeight + LineHeight;

    public string Description() => $"legend: {{ position: 'top', alignment: 'center', maxLines: {lines} }},";
}

/// <summary>
/// No legend and no room kept for one.
/// </summary>
public class NoLegend : ILegend
{
    public int LegendAreaHeight => 0;

    public string Description() => "legend: { position: 'none' },";
}
