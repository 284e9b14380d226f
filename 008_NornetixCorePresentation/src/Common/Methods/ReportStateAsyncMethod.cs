using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Comments.Threads.StateModels;

namespace Nornetix.Core.Presentation.Common.Methods;

/// <summary>
/// Wraps an asynchronous method and reports an <see cref="ExecutionState" /> when the method is excecuted.
/// Notifies <see cref="ExecutionState.Running" />, then <see cref="ExecutionState.Succeeded" />
/// or <see cref="ExecutionState.FailedWithException" />.
/// </summary>
public class ReportStateAsyncMethod : IAsyncMethod
{
   private readonly IAsyncMethod method;
   private readonly ISubject<ExecutionState> state;

   public ReportStateAsyncMethod(IAsyncMethod method, ISubject<ExecutionState> state)
   {
      this.method = method;
      this.state = state;
   }

   #region Interface Implementations

   public async Task InvokeAsync(CancellationToken ct)
   {
      // Running is emitted before the inner call, so observers always see it before the outcome.
      state.OnNext(new Running());

      try
      {
         await method.InvokeAsync(ct);
         state.OnNext(new Succeeded());
      }
      catch (Exception e)
      {
         // The exception is reported, not rethrown, so the returned task completes normally.
         // Cancellation also ends here as FailedWithException.
         state.OnNext(new FailedWithException(e));
      }
   }

   #endregion
}
