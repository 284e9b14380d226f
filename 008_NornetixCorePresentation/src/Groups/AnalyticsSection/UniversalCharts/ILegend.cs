/*
 * Chart legend that gives the height of its area as an integer and a description string.
 */
namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts
{
    public interface ILegend
    {
        int LegendAreaHeight { get; }
        string Description();
    }
}
