/*
 * Ticks as soon as an observer subscribes, then on every interval and each time the application
 * reports that it has returned to the foreground. Both sources push into one subject, and the
 * subscriptions to those sources stay in a shared scope until the timer is disposed.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Presentation.Extensions;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public class EachIntervalAndOnForegroundElapseTimer : ITimer
{
    /// <summary>
    /// A BehaviorSubject seeded with a value means each new subscriber gets a tick at once, without
    /// waiting for the first interval.
    /// </summary>
    private readonly BehaviorSubject<Unit> tick = new(Unit.Default);
    private readonly CompositeDisposable scope = new();

    public EachIntervalAndOnForegroundElapseTimer(TimeSpan interval, IBackgroundNotification backgroundNotification)
    {
        Observable.Interval(interval)
            .Subscribe(_ => this.tick.OnNext(Unit.Default))
            .InScopeOf(this.scope);

        backgroundNotification.ApplicationState
            .Where(x => x == IBackgroundNotification.State.Foreground)
            .Subscribe(_ => this.tick.OnNext(Unit.Default))
            .InScopeOf(this.scope);
    }

    /// <summary>
    /// Disposing the scope ends the subscriptions to the interval and to the foreground source, so
    /// no more ticks are pushed.
    /// </summary>
    public void Dispose()
    {
        this.tick.Dispose();
        this.scope.Dispose();
    }

    public IDisposable Subscribe(IObserver<Unit> observer)
    {
        return this.tick.Subscribe(observer);
    }
}
