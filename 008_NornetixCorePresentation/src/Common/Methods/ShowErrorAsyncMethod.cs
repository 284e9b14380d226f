using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Common.Methods;

/// <summary>
/// Observes whether there was an error while executing an asynchronous method.
/// Turns <see cref="isError" /> to false when the method start loading.
/// Turns <see cref="isError" /> to true when the method throws an exception.
/// </summary>
public class ShowErrorAsyncMethod : IAsyncMethod
{
   private readonly IAsyncMethod method;
   private readonly ISubject<bool> isError;

   public ShowErrorAsyncMethod(IAsyncMethod method, ISubject<bool> isError)
   {
      this.method = method;
      this.isError = isError;
   }

   #region Interface Implementations

   public async Task InvokeAsync(CancellationToken ct)
   {
      // The flag is reset before each run, so a retry clears the previous failure.
      isError.OnNext(false);

      try
      {
         await method.InvokeAsync(ct);
      }
      catch
      {
         isError.OnNext(true);
         // The exception is rethrown after flagging so outer wrappers still see it. Cancellation
         // also sets the flag.
         throw;
      }
   }

   #endregion
}
