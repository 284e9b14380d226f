namespace Nornetix.Core.Presentation.Common.Methods;

/// <summary>
/// Represents a piece of unit of work (or a function).
/// This is a synchronous method.
/// </summary>
public class Method : IMethod
{
   private readonly Action method;

   public Method()
   {
      method = () => { };
   }

   public Method(Action method)
   {
      // A null action becomes a no-op, so Invoke needs no null check.
      this.method = method ?? new Action(() => { });
   }

   #region Interface Implementations

   /// <inheritdoc />
   public void Invoke()
   {
      method.Invoke();
   }

   #endregion
}
