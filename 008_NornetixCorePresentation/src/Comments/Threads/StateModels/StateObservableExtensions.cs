/*
 * Drops each state that falls in the same interface category as the state before it. With the
 * idle, running and failed set, the sequence NotStarted, Running, Running, FailedWithException,
 * Failed, Succeeded becomes NotStarted, Running, FailedWithException, Succeeded.
 */
using System;
using System.Reactive.Linq;

using Nornetix.Core.Presentation.Comments.Threads.StateModels.Comparisons;



namespace Nornetix.Core.Presentation.Comments.Threads.StateModels;



public static class StateObservableExtensions
{
  public static IObservable<ExecutionState> ReduceTo(this IObservable<ExecutionState> origin, params Type[] allowedInterfaces)
  {
    return origin.DistinctUntilChanged(new EqualByInterfaceImplementation(allowedInterfaces));
  }

  public static IObservable<ExecutionState> ReduceToIdleRunningFailed(this IObservable<ExecutionState> origin)
  {
    return origin.ReduceTo(typeof(IIdle), typeof(IRunning), typeof(IFailed));
  }
}
