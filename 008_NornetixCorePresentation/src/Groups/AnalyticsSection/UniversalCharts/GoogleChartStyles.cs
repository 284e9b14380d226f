namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

/// <summary>
/// Chart options shared by several charts; the width is filled by the chart view model.
/// </summary>
public static class GoogleChartStyles
{
    public static IJson Linear { get; } = new ParametrizedJson(
        """
        {
          width: $width,
          height: 300,
          legend: { position: "top", alignment: "center", maxLines: 3 },
          hAxis: { textStyle: { color: "#868686", fontName: "Arial", fontSize: 13 } },
          vAxis: { textStyle: { color: "#868686", fontName: "Arial", fontSize: 13 }, viewWindow: { min: 0 } },
          chartArea: { width: "85%", height: "65%" }
        }
        """);
}
