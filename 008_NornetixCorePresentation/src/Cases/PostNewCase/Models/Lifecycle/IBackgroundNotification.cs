/*
 * Streams whether the application is in the background or in the foreground.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;

public interface IBackgroundNotification
{
    public enum State
    {
        Background,
        Foreground
    }

    IObservable<State> ApplicationState { get; }
}
