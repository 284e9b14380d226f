/*
 * A failed execution that also keeps the exception passed to its constructor.
 */
using System;



namespace Nornetix.Core.Presentation.Comments.Threads.StateModels;



public class FailedWithException : Failed, IFailed
{
  public Exception Exception { get; }

  public FailedWithException(Exception exception) => Exception = exception;
}
