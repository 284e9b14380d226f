/*
 * Builds a script string from chart data and JSON options.
 */
namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts
{
    public interface IChartScript
    {
        string Resolve(object data, IJson options);
    }
}
