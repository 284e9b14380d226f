using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Common.Methods;

/// <summary>
/// Invokes an asynchronous method exactly once.
/// Turns true when the method completes successfully. It won't be executed if it is not completed before.
/// </summary>
public class RunOnceIfSuccessAsyncMethod : IAsyncMethod, IWithLogger
{
   private readonly IAsyncMethod method;
   private bool completed;

   public RunOnceIfSuccessAsyncMethod(IAsyncMethod method)
   {
      this.method = method;
   }

   #region IWithLogger Members

   public ILogger Logger { get; set; } = ILogger.Silent;

   #endregion

   #region Interface Implementations

   public async Task InvokeAsync(CancellationToken ct)
   {
      // Once set, completed is never cleared by this class.
      if (completed)
      {
         Logger.Debug("Operation skipped because it was executed once.");

         return;
      }

      await method.InvokeAsync(ct);

      // This is set only after the inner call returns. If that call throws, completed stays false
      // and the next call runs it again.
      completed = true;
   }

   #endregion
}
