namespace Nornetix.Core.Presentation.Common.Methods;

/// <summary>
/// Represents a piece of unit of work (or a function).
/// Whenever it runs, it returns a <see cref="Task" />.
/// This is an async method.
/// </summary>
public interface IAsyncMethod
{
   #region Static Members

   /// <summary>
   /// Creates an <see cref="IAsyncMethod" /> from an <see cref="Action" />.
   /// </summary>
   /// <param name="action"></param>
   /// <returns></returns>
   public static IAsyncMethod Create(Action action)
   {
      // An async lambda with no token binds to Create(Func<Task>), not here. The compiler prefers
      // a Task-returning conversion over async void.
      return new AsyncMethodFromAction(action);
   }

   /// <summary>
   /// Creates an empty <see cref="IAsyncMethod" /> with no meaningful unit of work (does nothing).
   /// </summary>
   /// <returns></returns>
   public static IAsyncMethod Create()
   {
      // Each call builds a new no-op instance. No shared empty instance is cached.
      return new AsyncMethod();
   }

   /// <summary>
   /// Creates an <see cref="IAsyncMethod" /> from an async action.
   /// </summary>
   /// <param name="action"></param>
   /// <returns></returns>
   public static IAsyncMethod Create(Func<Task> action)
   {
      // A lambda with no parameters lands here. A lambda that declares a CancellationToken
      // parameter binds to the overload below.
      return new AsyncMethod(action);
   }

   /// <summary>
   /// Creates an <see cref="IAsyncMethod" /> from an async action containing <see cref="CancellationToken" />.
   /// </summary>
   /// <param name="action"></param>
   /// <returns></returns>
   public static IAsyncMethod Create(Func<CancellationToken, Task> action)
   {
      // Use this when the work needs the token given to InvokeAsync.
      return new AsyncMethodWithCancellation(action);
   }

   /// <summary>
   /// Creates an <see cref="IAsyncMethod" /> from a function.
   /// </summary>
   /// <param name="action"></param>
   /// <returns></returns>
   public static IAsyncMethod<T> Create<T>(Func<T> action)
   {
      // This is the value-producing counterpart of Create(Action).
      return new AsyncMethodFromAction<T>(action);
   }

   /// <summary>
   /// Creates an <see cref="IAsyncMethod" /> with no meaningful unit of work (does nothing).
   /// </summary>
   /// <returns></returns>
   public static IAsyncMethod<T> Create<T>()
   {
      // T cannot be inferred from an empty argument list, so callers must write it, e.g.
      // Create<bool>().
      return new AsyncMethod<T>();
   }

   /// <summary>
   /// Creates an <see cref="IAsyncMethod" /> from an async function.
   /// </summary>
   /// <param name="action"></param>
   /// <returns></returns>
   public static IAsyncMethod<T> Create<T>(Func<Task<T>> action)
   {
      // A parameterless async lambda returning a value binds here when T can be inferred.
      return new AsyncMethod<T>(action);
   }

   /// <summary>
   /// Creates an <see cref="IAsyncMethod" /> from an async function containing <see cref="CancellationToken" />.
   /// </summary>
   /// <param name="action"></param>
   /// <returns></returns>
   public static IAsyncMethod<T> Create<T>(Func<CancellationToken, Task<T>> action)
   {
      // A value-returning lambda that declares a CancellationToken parameter binds here.
      return new AsyncMethodWithCancellation<T>(action);
   }

   #endregion

   /// <summary>
   /// Invokes an async unit of work (or function).
   /// </summary>
   /// <returns></returns>
   Task InvokeAsync(CancellationToken ct);
}
