/*
 * Wraps ManualGoogleChartData and adds the table description and series a chart needs. Busy state
 * and subscriptions pass straight through to the wrapped data. Set builds the description from row
 * metadata, with each row marked for tooltips and the current VisibleInLegend value, and replaces
 * it before pushing the raw data.
 */
using System.Collections;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;

public class GoogleChartDataWithMetadata : IGoogleChartDataWithMetadata
{
    private readonly ManualGoogleChartData chartData;
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    public GoogleChartDataWithMetadata(ManualGoogleChartData chartData)
    {
        this.chartData = chartData;
    }

    /// <summary>
    /// Read only inside Set, so a change shows up at the next Set call.
    /// </summary>
    public bool VisibleInLegend { get; set; }

    /// <summary>
    /// Null until the first Set call.
    /// </summary>
    public DataTable DataDescription { get; private set; }
    public SeriesFromChartRowDescription Series { get; private set; }
    public IObservable<bool> IsBusy => chartData.IsBusy;

    public void Set(ArrayList data, ChartRowDescriptionData[] metadata)
    {
        var description = new DailyActivityReportChartData(metadata
            .Select(x => new ChartRowDescription(x) { WithTooltip = true, VisibleInLegend = VisibleInLegend })
            .ToArray());

        DataDescription = description.DataDescription;
        Series = description.Series;

        chartData.Set(data);
    }

    public IDisposable Subscribe(IObserver<object> observer)
    {
        return chartData.Subscribe(observer);
    }
}
