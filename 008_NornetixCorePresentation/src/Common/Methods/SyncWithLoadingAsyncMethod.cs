/*
 * Sets IsLoading on a caller-supplied ILoading object to true before awaiting the wrapped method
 * and back to false afterwards.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

namespace Nornetix.Core.Presentation.Common.Methods;

/// <summary>
/// Synchronizes a <see cref="ILoading" /> property with the inner method's execution.
/// </summary>
public class SyncWithLoadingAsyncMethod : IAsyncMethod
{
   private readonly IAsyncMethod method;
   private readonly ILoading loading;

   public SyncWithLoadingAsyncMethod(IAsyncMethod method, ILoading loading)
   {
      this.method = method;
      this.loading = loading;
   }

   #region Interface Implementations

   public async Task InvokeAsync(CancellationToken ct)
   {
      loading.IsLoading = true;

      try
      {
         await method.InvokeAsync(ct);
      }
      finally
      {
         // Because this runs in finally, an exception or cancellation still clears the flag, and
         // the exception then propagates.
         loading.IsLoading = false;
      }
   }

   #endregion
}
