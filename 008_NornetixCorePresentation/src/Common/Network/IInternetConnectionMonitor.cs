/*
 * Network access monitor over the MAUI NetworkAccess type, with the current state, a change stream
 * and a ChangeTo call that sets the state.
 */
using System;
using System.Reactive.Subjects;
using Microsoft.Maui.Networking;

namespace Nornetix.Core.Presentation.Common.Network;

public interface IInternetConnectionMonitor
{
    IObservable<NetworkAccess> Changed { get; }
    NetworkAccess CurrentState { get; }

    void ChangeTo(NetworkAccess state);
}
