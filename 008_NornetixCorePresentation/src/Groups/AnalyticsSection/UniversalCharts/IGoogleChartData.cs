using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

/// <summary>
/// Rows of a chart, pushed to subscribers each time they change, with the busy state of their load.
/// </summary>
public interface IGoogleChartData : ILoadable, IObservable<object>
{
}
