/*
 * Treats two execution states as equal when they are the same object or both implement at least
 * one of the given interfaces. With IIdle, IRunning and IFailed, NotStarted equals Succeeded, but
 * Running never equals Failed. States implementing none of the interfaces equal only themselves.
 */
using System;
using System.Collections.Generic;



namespace Nornetix.Core.Presentation.Comments.Threads.StateModels.Comparisons;



public class EqualByInterfaceImplementation : IEqualityComparer<ExecutionState>
{
  private readonly Type[] allowedInterfaces;

  public EqualByInterfaceImplementation(params Type[] allowedInterfaces)
  {
    this.allowedInterfaces = allowedInterfaces;
  }

  public bool Equals(ExecutionState x, ExecutionState y)
  {
    if (ReferenceEquals(x, y))
    {
      return true;
    }

    if (x == null || y == null)
    {
      return false;
    }

    foreach (var i in allowedInterfaces)
    {
      if (i.IsInstanceOfType(x) && i.IsInstanceOfType(y))
      {
        return true;
      }
    }

    return false;
  }

  public int GetHashCode(ExecutionState obj) => obj.GetHashCode();
}
