/*
 * Wraps an async method so that any exception is logged and passed to ExceptionHandler.Handle with
 * the ShowErrorMessage flag, and still reaches the caller; successful calls pass straight through.
 */
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Common.Methods;

public class HandleUnauthorizedAsyncMethod : IAsyncMethod, IWithLogger
{
   private readonly IAsyncMethod method;

   public HandleUnauthorizedAsyncMethod(IAsyncMethod method)
   {
      this.method = method;
   }

   #region IWithLogger Members

   public ILogger Logger { get; set; } = ILogger.Silent;

   #endregion

   #region Other Members

   public bool ShowErrorMessage { get; set; }

   #endregion

   #region Interface Implementations

   /// <inheritdoc />
   public async Task InvokeAsync(CancellationToken ct)
   {
      try
      {
         await method.InvokeAsync(ct);
      }
      catch (Exception e)
      {
         Logger.Error(e);

         // The bare throw sends e into the inner catch, which throws it again; if Handle throws
         // instead, that exception reaches the caller in place of e.
         try
         {
            ExceptionHandler.Handle(e, ShowErrorMessage);
            throw; // Rethrow
         }
         catch (Exception ex)
         {
            throw ex; // Rethrow with private stack trace in the middle
         }
      }
   }

   #endregion
}
