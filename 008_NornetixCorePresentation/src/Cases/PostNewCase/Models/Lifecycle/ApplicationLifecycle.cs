/*
 * Tracks the app's lifecycle state and publishes each change through Changed; a silent mode
 * updates the state without notifying anyone. A separate flag is set only by moving to Foreground
 * and cleared only by moving to Background. That flag and the current state together decide
 * IsInForeground. ObserveForeground turns all of this into a stream of booleans that starts with
 * the current value.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;

public class ApplicationLifecycle : IApplicationLifecycle
{
    private readonly ILogger logger;
    private readonly Subject<IApplicationLifecycle.State> state = new();
    private IApplicationLifecycle.State currentState = IApplicationLifecycle.State.None;
    private bool isInForeground;

    public ApplicationLifecycle(ILogger logger = null)
    {
        this.logger = logger.SelfOrResolve();
    }

    /// <summary>
    /// True only when Foreground was entered more recently than Background and the state is now
    /// Foreground, Restarted or Started; for example, Background followed by Started gives false.
    /// </summary>
    public bool IsInForeground =>
        isInForeground && (CurrentState == IApplicationLifecycle.State.Foreground ||
            CurrentState == IApplicationLifecycle.State.Restarted ||
            CurrentState == IApplicationLifecycle.State.Started);

    public IObservable<IApplicationLifecycle.State> Changed =>
        state;

    public IApplicationLifecycle.State CurrentState
    {
        get => currentState;
        // Setting the same state again emits nothing, so subscribers see only real changes; this
        // setter leaves the foreground flag untouched.
        set
        {
            if (currentState != value)
            {
                currentState = value;
                state.OnNext(currentState);
            }
        }
    }

    public void EnterBackground(bool silent = false)
    {
        this.logger.Debug("Pausing the app.");
        ChangeTo(IApplicationLifecycle.State.Background, silent);
    }

    public void EnterForeground(bool silent = false)
    {
        this.logger.Debug("Resuming the app.");
        ChangeTo(IApplicationLifecycle.State.Foreground, silent);
    }

    public void ChangeTo(IApplicationLifecycle.State state, bool silent = false)
    {
        if (state == IApplicationLifecycle.State.Foreground)
        {
            isInForeground = true;
        }
        else if (state == IApplicationLifecycle.State.Background)
        {
            isInForeground = false;
        }

        // A silent change writes the field directly and skips the setter's notification. The flag
        // above is still updated, so IsInForeground can change without Changed firing.
        if (silent)
        {
            currentState = state;
            return;
        }

        CurrentState = state;
    }
}

public static class ApplicationLifecycleExtensions
{
    public static IObservable<bool> ObserveForeground(this IApplicationLifecycle applicationLifecycle) =>
        Observable.Create<bool>(o =>
            {
                // Emits the current value on subscribe, then recomputes it on each Changed;
                // DistinctUntilChanged drops repeats.
                o.OnNext(applicationLifecycle.IsInForeground);
                return applicationLifecycle.Changed
                    .Select(_ => applicationLifecycle.IsInForeground)
                    .Subscribe(o);
            })
            .DistinctUntilChanged();
}
