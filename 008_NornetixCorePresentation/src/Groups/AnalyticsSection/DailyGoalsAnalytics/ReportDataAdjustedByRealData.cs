/*
 * Republishes values from an underlying chart data source. It starts with the report's own
 * description and series, and rebuilds them from the report columns adjusted to the data whenever
 * an incoming value parses as a report data set. The description is replaced before the value is
 * re-emitted, so a reader reacting to it sees matching metadata. If parsing or the rebuild fails,
 * the previous description stays and the value is still forwarded.
 */
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;

public class ReportDataAdjustedByRealData : IGoogleChartDataWithMetadata
{
    private readonly IGoogleChartData chartData;
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    /// <summary>
    /// Replays the latest value to subscribers that attach after it arrived.
    /// </summary>
    private readonly ReplaySubject<object> data = new(1);

    public ReportDataAdjustedByRealData(DailyActivityReportChartData reportData, IGoogleChartData chartData, CompositeDisposable scope)
    {
        this.chartData = chartData;

        DataDescription = reportData.DataDescription;
        Series = reportData.Series;

        // The source subscription is tied to scope and ends when scope is disposed.
        chartData
            .Subscribe(d =>
            {
                if (ReportGoogleChartDataSet.TryParse(d, out var dataSet))
                {
                    try
                    {
                        var description = new DailyActivityReportChartData(new AdjustedChartRows(reportData.Columns, dataSet).ToArray());

                        DataDescription = description.DataDescription;
                        Series = description.Series;
                    }
                    catch (Exception e)
                    {
                        logger.Error(e);
                    }
                }

                // Runs whether or not parsing or adjusting succeeded.
                data.OnNext(d);
            })
            .InScopeOf(scope);
    }

    public DataTable DataDescription { get; private set; }
    public SeriesFromChartRowDescription Series { get; private set; }

    public IObservable<bool> IsBusy => chartData.IsBusy;

    public IDisposable Subscribe(IObserver<object> observer)
    {
        return data.Subscribe(observer);
    }
}
