/*
 * Passes on each raw chart value that parses as a report data set and silently skips the rest.
 * Each Subscribe call opens its own subscription to the source.
 */
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;

public class ReportGoogleChartData : IObservable<IReportGoogleChartDataSet>
{
    private readonly IGoogleChartData data;

    public ReportGoogleChartData(IGoogleChartData data)
    {
        this.data = data;
    }

    public IDisposable Subscribe(IObserver<IReportGoogleChartDataSet> observer)
    {
        return data.Subscribe(d =>
        {
            if (ReportGoogleChartDataSet.TryParse(d, out var dataSet))
            {
                observer.OnNext(dataSet);
            }
        });
    }
}
