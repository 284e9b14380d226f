/*
 * Declares a loadable chart view model that exposes a width, a stream of chart data with JSON
 * options, a chart script and an endpoint.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts
{
    public interface IGoogleChartViewModel : ILoadable
    {
        int Width { get; set; }

        IObservable<ChartInfo> Info { get; }

        IChartScript Script { get; }
        IUri Endpoint { get; }

        public record ChartInfo
        {
            public object Data  { get; set; }
            public IJson Options { get; set; }
        }

        public enum ChartSdk
        {
            Core,
            Bars
        }
    }
}
