using System.Reactive.Linq;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

/// <summary>
/// Chart data read from a reference each time a load ends; nothing is pushed while no value is
/// there yet (before the first load, or after a failed one).
/// </summary>
public class GoogleChartData : IGoogleChartData
{
    private readonly IObservable<object> data;

    public GoogleChartData(IObservable<bool> isBusy, Reference<object> value)
    {
        IsBusy = isBusy;
        data = isBusy
            .DistinctUntilChanged()
            .Where(x => !x)
            .Select(_ => TryRead(value))
            .Where(x => x != null)
            .Replay(1)
            .RefCount();
    }

    public IObservable<bool> IsBusy { get; }

    public IDisposable Subscribe(IObserver<object> observer)
    {
        return data.Subscribe(observer);
    }

    private static object TryRead(Reference<object> value)
    {
        try
        {
            return value.Value;
        }
        catch (NullReferenceException)
        {
            // The reference reads through a result that is not there yet.
            return null;
        }
    }
}
