/*
 * Signals once after a fixed delay: Start waits on the thread pool, then Elapsed emits a single
 * value and completes, so subscribers run on that pool thread.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;

public class OneTimeElapseTimer
{
    private readonly TimeSpan _delay;
    private Subject<Unit> elapsed = new();

    public OneTimeElapseTimer(TimeSpan delay)
    {
        _delay = delay;
    }

    public IObservable<Unit> Elapsed => elapsed;

    public void Start() =>
        Task.Run(async () =>
        {
            await Task.Delay(_delay);
            elapsed.OnNext(Unit.Default);
            elapsed.OnCompleted();
        });
}
