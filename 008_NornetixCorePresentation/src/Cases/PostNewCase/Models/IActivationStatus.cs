/*
 * Poll activation state that streams its changes, is set through an async method, reports itself
 * as a bool and is read from poll data.
 */
using System;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

public interface IActivationStatus
{
    IObservable<PollActivationStatus> Changed { get; }
    Common.Methods.IAsyncMethod Set(bool active);
    bool TrueIfActive();
    void ReadDataFrom(Data.Cases.PostNewCase.Poll poll);
}
