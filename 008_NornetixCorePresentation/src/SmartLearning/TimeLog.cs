/*
 * Records active periods against an injectable clock. Active(true) opens a period at the current
 * time. Active(false) closes it into a stored interval and adds it to a running total. Repeating
 * the current state is ignored. GetTimeSpent and GetTotalDuration include a still-open period
 * measured up to now. TimeLogExtensions.Watch drives Active from a set of boolean streams.
 */
#nullable enable

using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Presentation.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.SmartLearning;

public class TimeLog
{
    private readonly IClock _clock;

    /// <summary>
    /// The subject starts false, so a new subscriber immediately gets the current state.
    /// </summary>
    private readonly BehaviorSubject<bool> _activeSubj = new(false);
    private bool _active = false;

    private TimeSpan _duration = TimeSpan.Zero;
    private DateTimeOffset _start = DateTimeOffset.MinValue;

    private List<TimeInterval> _intervals = new();


    public TimeLog() : this(Clock.Instance)
    {

    }

    public TimeLog(IClock clock)
    {
        _clock = clock;
    }

    public IObservable<bool> ObserveActive() => this._activeSubj;

    public void Active(bool active)
    {
        if (this._active == active)
        {
            return;
        }

        this._active = active;
        this._activeSubj.OnNext(active);


        var now = this._clock.Now();

        if (active)
        {
            this._start = now;
        }
        else
        {
            // No interval is recorded if no start was ever set.
            if (this._start == DateTimeOffset.MinValue) return;

            var d = now - this._start;

            this._duration += d;
            this._intervals.Add(new TimeInterval
            {
                Start = this._start,
                Duration = d
            });
        }
    }

    public TimeInterval[] GetTimeSpent()
    {
        var curTime = _clock.Now();

        // With two closed intervals and one opened 20 s ago, the result has three entries, and the
        // last lasts 20 s. Each call builds a new array.
        var count = this._active ? this._intervals.Count + 1 : this._intervals.Count;

        var timeSpent = new TimeInterval[count];

        this._intervals.CopyTo(timeSpent);

        if (this._active)
        {
            timeSpent[count - 1] = new()
            {
                Start = this._start,
                Duration = curTime - this._start
            };
        }

        return timeSpent;
    }

    public TimeSpan GetTotalDuration()
    {
        var curTime = _clock.Now();

        if (!this._active) return this._duration;

        // For example, 30 s closed plus 10 s still open gives 40 s.
        return this._duration + (curTime - this._start);
    }
}

public static class TimeLogExtensions
{
    public static IDisposable Watch(this TimeLog timeLog, params IObservable<bool>[] sources)
    {
        // Disposing the returned handle unsubscribes from every source.
        return Combine(sources)
            .Subscribe(active =>
             {
                 timeLog.Active(active);
             });
    }

    private static IObservable<bool> Combine(params IObservable<bool>[] sources)
    {
        return Observable.Create<bool>(o =>
        {
            var disposable = new CompositeDisposable();
            // All flags start false, so the output stays false until every source has reported
            // true. It is true only while all sources are true. With no sources, nothing is ever
            // emitted.
            var flags = new bool[sources.Length];

            for (int i = 0; i < sources.Length; i++)
            {
                var index = i;

                var d = sources[i].Subscribe(value =>
                {
                    flags[index] = value;

                    var any = flags.All(b => b);

                    o.OnNext(any);
                });

                disposable.Add(d);
            }

            // DistinctUntilChanged passes on only changes, so Active receives real transitions.
            return disposable;
        }).DistinctUntilChanged();
    }
}
