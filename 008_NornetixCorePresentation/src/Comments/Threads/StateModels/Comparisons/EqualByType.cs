/*
 * Treats two execution states as equal only when their runtime types match exactly, so Failed and
 * FailedWithException differ.
 */
using System.Collections.Generic;



namespace Nornetix.Core.Presentation.Comments.Threads.StateModels.Comparisons;



public class EqualByType : IEqualityComparer<ExecutionState>
{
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

    return x.GetType() == y.GetType();
  }

  public int GetHashCode(ExecutionState obj) => obj.GetHashCode();
}
