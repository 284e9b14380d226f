/*
 * Writes a debug log entry when disposed, so wrapping a scope in using records when it ends. The
 * message is built only at disposal, and ShowDisposalSource, which returns the same instance, adds
 * a stack trace taken at that moment.
 */
using System;
using System.Diagnostics; 

using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;



namespace Nornetix.Core.Presentation.Comments.Threads;



public class ScopeReleaseWatch : IDisposable
{
  private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
  private readonly Func<String> message;
  private Boolean showStackTrace;

  public ScopeReleaseWatch(String message) => this.message = () => message;

  public ScopeReleaseWatch(Func<String> message) => this.message = message;

  public ScopeReleaseWatch ShowDisposalSource()
  {
    showStackTrace = true;
    return this;
  }

  public void Dispose()
  {
    logger.Debug(message());

    if (showStackTrace)
    {
      logger.Debug(new StackTrace().ToString());
    }
  }
}
