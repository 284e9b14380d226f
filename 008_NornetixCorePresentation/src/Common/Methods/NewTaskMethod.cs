namespace Nornetix.Core.Presentation.Common.Methods;

/// <summary>
/// Invokes an asynchronous method within a <see cref="Task.Run(Action, CancellationToken)" /> block.
/// </summary>
public class NewTaskMethod : IAsyncMethod
{
   private readonly IAsyncMethod method;

   public NewTaskMethod(IAsyncMethod method)
   {
      this.method = method;
   }

   #region Interface Implementations

   public Task InvokeAsync(CancellationToken ct)
   {
      // Task.Run unwraps the returned Task, so this completes when the inner async work finishes,
      // not when it starts.
      return Task.Run(() => method.InvokeAsync(ct), ct);
   }

   #endregion
}
