/*
 * Calls vm.Busy() before awaiting the wrapped method and vm.Free() in a finally block, so the view
 * model is freed even when the call throws or is cancelled.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Common.Methods;

public class HandleLoadableViewModelAsyncMethod<T>(IAsyncMethod method, ILoadableViewModel<T> vm) : IAsyncMethod
{
   #region Interface Implementations

   public async Task InvokeAsync(CancellationToken ct)
   {
      vm.Busy();

      try
      {
         await method.InvokeAsync(ct);
      }
      finally
      {
         vm.Free();
      }
   }

   #endregion
}
