/*
 * Chart data that is also loadable and observable, adding a data table description and a
 * SeriesFromChartRowDescription series.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using System;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts
{
    public interface IGoogleChartDataWithMetadata
        : IGoogleChartData,
            ILoadable,
            IObservable<object>
    {
        DataTable DataDescription { get; }
        SeriesFromChartRowDescription Series { get; }
    }
}
