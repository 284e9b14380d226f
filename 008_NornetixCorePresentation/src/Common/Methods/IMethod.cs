namespace Nornetix.Core.Presentation.Common.Methods;

/// <summary>
/// Represents a piece of unit of work (or a function).
/// This is a synchronous method.
/// </summary>
public interface IMethod
{
   #region Static Members

   /// <summary>
   /// Creates a <see cref="IMethod" /> from an action.
   /// </summary>
   /// <param name="action"></param>
   /// <returns></returns>
   public static IMethod Create(Action action)
   {
      // A null action is accepted. Method substitutes a no-op, so Invoke does not hit a null
      // delegate.
      return new Method(action);
   }

   /// <summary>
   /// Creates a <see cref="IMethod" /> with no meaningful unit of work (does nothing).
   /// </summary>
   /// <returns></returns>
   public static IMethod Create()
   {
      // Each call creates a new no-op Method.
      return new Method();
   }

   #endregion

   /// <summary>
   /// Invokes the unit of work.
   /// </summary>
   void Invoke();
}
