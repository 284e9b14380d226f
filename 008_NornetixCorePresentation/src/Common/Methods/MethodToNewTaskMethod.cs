/*
 * Adapts a synchronous method to IAsyncMethod through Task.Run; the token can only cancel the run
 * before it starts.
 */
namespace Nornetix.Core.Presentation.Common.Methods;

public class MethodToNewTaskMethod : IAsyncMethod
{
   private readonly IMethod method;

   public MethodToNewTaskMethod(IMethod method)
   {
      this.method = method;
   }

   #region Interface Implementations

   public Task InvokeAsync(CancellationToken ct)
   {
      return Task.Run(() => { method.Invoke(); }, ct);
   }

   #endregion
}
