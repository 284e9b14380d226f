/*
 * Measures elapsed time across a series of TimeLog instances, plus a fixed starting offset.
 * UseTimeLog folds the outgoing log's intervals into a TimeAccumulator, which merges overlaps, and
 * then makes the new log current. GetDuration sums the offset, the accumulated time and the
 * current log's live total.
 */
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Presentation.Extensions;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.SmartLearning;

public class StopWatch
{
    private readonly TimeSpan initial;
    private readonly TimeAccumulator accumulator = new();
    private readonly BehaviorSubject<TimeLog> timeLog = new(new TimeLog());

    public StopWatch() : this(TimeSpan.Zero)
    {
    }

    public StopWatch(TimeSpan initial)
    {
        this.initial = initial;
        // Emits the current duration at once, then once a second whenever it has changed, on the
        // subscriber's synchronization context. Replay(1).RefCount shares one timer among
        // subscribers, replays the latest value to new ones, and stops the timer when the last
        // subscriber leaves.
        this.Duration = Observable.Create<TimeSpan>(observer =>
            {
                observer.OnNext(GetDuration());
                return Observable.Interval(TimeSpan.FromSeconds(1))
                    .Select(_ => GetDuration())
                    .DistinctUntilChanged()
                    .ObserveOnCurrentSynchronizationContext()
                    .Subscribe(observer);
            })
            .Replay(1)
            .RefCount();

        // Switch follows only the active flag of the current log, dropping the previous log's
        // flag.
        this.Running = this.timeLog.Select(t => t.ObserveActive()).Switch();
    }

    public IObservable<bool> Running { get; }

    public IObservable<TimeSpan> Duration { get; }

    public void UseTimeLog(TimeLog timeLog)
    {
        this.accumulator.AddRange(this.timeLog.Value.GetTimeSpent());
        // A null log is replaced by an empty, inactive one.
        this.timeLog.OnNext(timeLog ?? new TimeLog());
    }

    public TimeSpan GetDuration() => this.initial + this.accumulator.Duration + this.timeLog.Value.GetTotalDuration();
}
