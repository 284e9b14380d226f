/*
 * Turns application lifecycle changes into Foreground and Background notices and replays the
 * latest notice to new subscribers. On Started it assumes the app is in the foreground and starts
 * a one-shot timer. If the app is still in Started when the timer ends, it reports Background. Any
 * other change is reported only when the lifecycle's IsInForeground differs from the last value
 * recorded here.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;

public class BackgroundNotification : IBackgroundNotification
{
    private readonly IApplicationLifecycle applicationState;
    private readonly OneTimeElapseTimer timer;

    private readonly ReplaySubject<IBackgroundNotification.State> state = new(1);
    private bool isInForeground;

    public BackgroundNotification(IApplicationLifecycle applicationState = null,
        ApplicationStateConfig applicationStateConfig = null)
    {
        applicationStateConfig = applicationStateConfig.SelfOrResolve();
        this.applicationState = applicationState.SelfOrResolve();
        this.applicationState.Changed.Subscribe(currentApplicationState =>
        {
            // Started only starts the timer and records foreground; it emits nothing, so the first
            // notice comes from the timer or from a later change.
            if (currentApplicationState == IApplicationLifecycle.State.Started)
            {
                timer.Start();
                isInForeground = true;
            }
            else if (this.applicationState.IsInForeground != isInForeground)
            {
                isInForeground = this.applicationState.IsInForeground;
                state.OnNext(isInForeground
                    ? IBackgroundNotification.State.Foreground
                    : IBackgroundNotification.State.Background);
            }
        });
        timer = new OneTimeElapseTimer(applicationStateConfig.WaitForMoveIntoForegroundTime);
        // The value callback is empty; the work is done in the completion callback, which
        // OneTimeElapseTimer fires right after its single value.
        timer.Elapsed.Subscribe(
            _ => { },
            () =>
            {
                if (this.applicationState.CurrentState == IApplicationLifecycle.State.Started)
                {
                    if (isInForeground)
                    {
                        isInForeground = false;
                    }

                    // This is always Background, since the flag was just cleared; for example,
                    // still being in Started after 30 seconds emits Background.
                    state.OnNext(isInForeground
                        ? IBackgroundNotification.State.Foreground
                        : IBackgroundNotification.State.Background);
                }
            });
    }

    public IObservable<IBackgroundNotification.State> ApplicationState =>
        state;
}
