/*
 * Exposes a loading flag as its own IsLoading stream: each call passes the inner method through
 * the ShowLoader extension with the private isBusy subject, then awaits it.
 */
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.Core.Presentation.Comments.Threads.StateModels;

namespace Nornetix.Core.Presentation.Common.Methods;

/// <summary>
/// Notifies <see cref="ILoading.IsLoading" /> when the method is loading.
/// </summary>
public class NotifyLoadingAsyncMethod : IAsyncMethod
{
   private readonly IAsyncMethod method;
   /// <summary>
   /// Starts at false and replays its latest value, so late subscribers to IsLoading see the
   /// current state.
   /// </summary>
   private readonly BehaviorSubject<bool> isBusy = new(false);

   public NotifyLoadingAsyncMethod(IAsyncMethod method)
   {
      this.method = method;
   }

   #region Other Members

   public IObservable<bool> IsLoading => isBusy;

   #endregion

   #region Interface Implementations

   public async Task InvokeAsync(CancellationToken ct)
   {
      await method
       .ShowLoader(isBusy)
       .InvokeAsync(ct);
   }

   #endregion
}
