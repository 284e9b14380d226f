/*
 * Streams ExecutionState changes and offers a Reload call.
 */
using System;

namespace Nornetix.Core.Presentation.Comments.Threads.StateModels;

public interface IWithState
{
    IObservable<ExecutionState> State { get; }
    void Reload();
}
