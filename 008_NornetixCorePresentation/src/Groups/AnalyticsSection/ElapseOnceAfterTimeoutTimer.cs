/*
 * Ticks a single time, once the interval has passed after construction. The start is
 * fire-and-forget from the constructor, and the one-slot replay subject passes the tick on to
 * observers that subscribe after it has fired.
 */
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.AsyncHelpers;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public class ElapseOnceAfterTimeoutTimer : ITimer
{
    private readonly TimeSpan interval;
    private readonly ReplaySubject<Unit> tick = new(1);
    /// <summary>
    /// Set by Dispose and checked after the delay, so a timer disposed during the wait does not
    /// push into a disposed subject.
    /// </summary>
    private bool isDisposed = false;

    public ElapseOnceAfterTimeoutTimer(TimeSpan interval)
    {
        this.interval = interval;
        Start();
    }

    private async void Start()
    {
        await this.interval.Delay(new TaskDelayService());

        if (!this.isDisposed)
        {
            this.tick.OnNext(Unit.Default);
        }
    }

    public void Dispose()
    {
        this.tick.Dispose();
        isDisposed = true;
    }

    public IDisposable Subscribe(IObserver<Unit> observer)
    {
        return this.tick.Subscribe(observer);
    }
}
