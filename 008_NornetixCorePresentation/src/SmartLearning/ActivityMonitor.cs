/*
 * Tracks whether the user is active. Every event from the user events monitor restarts a timer,
 * and the timer elapsing marks the user inactive. Activity changes are published on IsActive
 * through the main thread, and lifecycle steps go out on Event. Start begins tracking, and any
 * user event also starts it, because a reset runs Stop and then Start.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Common.UserActivity;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using static Nornetix.CrossCutting.Extensions.TimeSpanExtensions;
using IMainThread = Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels.IMainThread;
using ITimer = Nornetix.Core.Presentation.Groups.AnalyticsSection.ITimer;

namespace Nornetix.Core.Presentation.SmartLearning;

public class ActivityMonitor : IDisposable
{
    public enum LifecycleEvent
    {
        Start,
        Stop,
        ResetTimer,
        Free
    }

    /// <summary>
    /// Uses a default idle timeout of two minutes, with a timer that elapses once.
    /// </summary>
    public ActivityMonitor(IUserEventsMonitor eventsMonitor, IMainThread mainThread) :
        this(eventsMonitor, () => new ElapseOnceAfterTimeoutTimer(2.Minutes()), mainThread)
    {

    }

    public ActivityMonitor(IUserEventsMonitor eventsMonitor, Func<ITimer> createTimer, IMainThread mainThread)
    {
        this.createTimer = createTimer;
        this.mainThread = mainThread;

        // Held so Dispose can stop listening; each event triggers a reset.
        eventsSubscription = eventsMonitor.EventReceived.Subscribe(_ => ResetTimer());
    }

    public IObservable<bool> IsActive => isActive;
    public IObservable<LifecycleEvent> Event => lifecycleEvent;

    public void Start()
    {
        lifecycleEvent.OnNext(LifecycleEvent.Start);

        activeTimer = createTimer();
        activeTimerSubscription = activeTimer.Subscribe(_ =>
        {
            SetActivityValue(false);
        });

        // lastActive starts null, so the first Start always publishes true.
        SetActivityValue(true);
    }

    public void Stop()
    {
        if (activeTimer != null)
        {
            activeTimer.Dispose();
            activeTimer = null;
        }

        if (activeTimerSubscription != null)
        {
            activeTimerSubscription.Dispose();
            activeTimerSubscription = null;
        }

        lifecycleEvent.OnNext(LifecycleEvent.Stop);
    }

    public void Dispose()
    {
        Stop();

        eventsSubscription.Dispose();

        lifecycleEvent.OnNext(LifecycleEvent.Free);
    }

    private void SetActivityValue(bool value)
    {
        // Skips repeats, so a reset while already active publishes nothing. The check runs on the
        // calling thread before the value is posted.
        if (lastActive != value)
        {
            lastActive = value;

            // If we can use UI thread, lets post events through it.
            // This will simplify subscribers - they can just subscribe on UI thread
            // even when they are listen on IObservable.
            mainThread.BeginInvoke(() =>
            {
                isActive.OnNext(value);
            });
        }
    }

    /// <summary>
    /// Emits ResetTimer, and then Stop and Start emit their own events, giving ResetTimer, Stop,
    /// Start in that order.
    /// </summary>
    private void ResetTimer()
    {
        lifecycleEvent.OnNext(LifecycleEvent.ResetTimer);
        Stop();
        Start();
    }

    private bool? lastActive;
    private ITimer? activeTimer;
    private IDisposable? activeTimerSubscription;
    private readonly Func<ITimer> createTimer;
    private readonly IDisposable eventsSubscription;
    private readonly IMainThread mainThread;

    /// <summary>
    /// Replays the latest value, so late subscribers learn the current state at once.
    /// </summary>
    private readonly ReplaySubject<bool> isActive = new ReplaySubject<bool>(1);
    private readonly Subject<LifecycleEvent> lifecycleEvent = new Subject<LifecycleEvent>();
}
