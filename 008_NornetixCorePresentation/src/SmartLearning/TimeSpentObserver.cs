/*
 * Turns lifecycle start and stop into measured time. Each start opens a fresh TimeLog that runs
 * while the observer is started and every extra predicate is true. Each stop reports that log's
 * intervals to the TimeReporter. An optional StopWatch is switched to each new log, so its
 * duration covers every started period. OnStop relies on a preceding OnStart.
 */
#nullable enable

using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Presentation.Extensions;
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.SmartLearning;

public class TimeSpentObserver : ILifecycleObserver
{
    private TimeReporter reporter;
    private StopWatch? stopwatch;
    private IObservable<bool>[] activePredicates;
    private readonly CompositeDisposable scope;
    private readonly BehaviorSubject<bool> active;
    private TimeLog? timeLog;

    public TimeSpentObserver(TimeReporter reporter, StopWatch? stopwatch = null, params IObservable<bool>[] activePredicates)
    {
        this.reporter = reporter;
        this.stopwatch = stopwatch;
        this.activePredicates = activePredicates;
        this.scope = new CompositeDisposable();
        this.active = new BehaviorSubject<bool>(false);
    }

    public void OnStart()
    {
        this.active.OnNext(true);

        this.timeLog = new TimeLog();

        // The subscription is held in scope and released on OnStop.
        this.timeLog
            .Watch([this.active, .. this.activePredicates])
            .InScopeOf(this.scope);

        this.stopwatch?.UseTimeLog(this.timeLog);
    }

    public void OnStop()
    {
        // Sending false first closes any open interval synchronously through Watch, so every
        // reported interval is closed.
        this.active.OnNext(false);

        this.reporter.Report(this.timeLog!.GetTimeSpent());

        // The StopWatch keeps the old log until the next OnStart, so its duration still includes
        // that time.
        this.timeLog = null;

        this.scope.Clear();
    }
}
