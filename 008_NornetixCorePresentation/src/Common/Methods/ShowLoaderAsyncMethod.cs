using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Common.Methods;

/// <summary>
/// Shows a loader while the executing the method.
/// Turns <see cref="isBusy" /> to true when loading and false when finished loading.
/// </summary>
public class ShowLoaderAsyncMethod : IAsyncMethod
{
   private readonly IAsyncMethod method;
   private readonly ISubject<bool> isBusy;

   public ShowLoaderAsyncMethod(IAsyncMethod method, ISubject<bool> isBusy)
   {
      this.method = method;
      this.isBusy = isBusy;
   }

   #region Interface Implementations

   public async Task InvokeAsync(CancellationToken ct)
   {
      // True is pushed before the await, so the loader covers the whole run.
      isBusy.OnNext(true);

      try
      {
         await method.InvokeAsync(ct);
      }
      finally
      {
         // Because this is in finally, true is always followed by false on success, failure or
         // cancellation.
         isBusy.OnNext(false);
      }
   }

   #endregion
}
