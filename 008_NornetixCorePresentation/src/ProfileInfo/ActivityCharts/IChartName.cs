namespace Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;

/// <summary>
/// Names a chart: ToString gives the path segment of the chart's address.
/// </summary>
public interface IChartName
{
}
