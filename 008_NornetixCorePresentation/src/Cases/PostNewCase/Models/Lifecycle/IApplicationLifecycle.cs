/*
 * Application lifecycle state with a current snapshot, a change stream and calls that switch
 * state, each taking an optional silent flag; Background is the first State member and its
 * default.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;

public interface IApplicationLifecycle
{
    enum State
    {
        Background,
        Foreground,
        Terminated,
        Restarted,
        Started,
        None
    }

    IObservable<State> Changed { get; }
    State CurrentState { get; }
    bool IsInForeground { get; }
    void EnterBackground(bool silent = false);
    void EnterForeground(bool silent = false);
    void ChangeTo(State state, bool silent = false);
}
