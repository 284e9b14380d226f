using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

/// <summary>
/// Chart data set by its owner through Set; the last rows are replayed to late subscribers.
/// </summary>
public class ManualGoogleChartData : IGoogleChartData
{
    private readonly ReplaySubject<object> data = new(1);

    public ManualGoogleChartData() : this(Observable.Return(false))
    {
    }

    public ManualGoogleChartData(IObservable<bool> isBusy)
    {
        IsBusy = isBusy;
    }

    public IObservable<bool> IsBusy { get; }

    public void Set(object rows)
    {
        data.OnNext(rows);
    }

    public IDisposable Subscribe(IObserver<object> observer)
    {
        return data.Subscribe(observer);
    }
}
