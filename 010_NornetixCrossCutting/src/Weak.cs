/*
 * Builds delegates that reach their target object only through a weak reference, so storing them
 * or subscribing them to events does not keep the target alive. When the target has been
 * collected, the wrappers built here skip the call, and the function forms return
 * default(TResult). The generic helpers take the target explicitly and pass it to a lambda, while
 * the Action, Func and Handler overloads taking a plain delegate split it into its Target and
 * MethodInfo and call the method by reflection. Delegates with a null Target are returned or
 * converted unchanged.
 */
using System.Collections.Specialized;

namespace Nornetix.CrossCutting;

public static class WeakReferenceExtensions
{
    /// <summary>
    /// Runs the action only if the target is still alive; otherwise the call is silently skipped.
    /// </summary>
    public static void Invoke<T>(this WeakReference<T> reference, Action<T> action)
        where T : class
    {
        if (reference.TryGetTarget(out var target))
        {
            action(target);
        }
    }
}

public class Weak
{
    /// <summary>
    /// These overloads forward to the WeakTarget wrapper created by Target, choosing the Handler
    /// form that matches the delegate shape.
    /// </summary>
    public static EventHandler EventHandler<TTarget>(TTarget target, Action<TTarget, object, EventArgs> action)
        where TTarget : class => Target(target).Handler(action);

    /// <summary>
    /// Adapts a target-only action to the three-argument form, ignoring sender and args.
    /// </summary>
    public static EventHandler EventHandler<TTarget>(TTarget target, Action<TTarget> action)
        where TTarget : class => EventHandler(target, (t, sender, args) => action(t));

    public static EventHandler EventHandler<TTarget>(TTarget target, Func<TTarget, Action> actionSource)
        where TTarget : class => Target(target).Handler(actionSource);

    public static EventHandler EventHandler<TTarget>(TTarget target, Func<TTarget, EventHandler> actionSource)
        where TTarget : class => Target(target).Handler(actionSource);



    public static EventHandler<TArgs> EventHandler<TTarget, TArgs>(TTarget target, Action<TTarget, object, TArgs> action)
        where TTarget : class => Target(target).Handler(action);

    public static EventHandler<TArgs> EventHandler<TTarget, TArgs>(TTarget target, Action<TTarget> action)
        where TTarget : class => Target(target).Handler<TArgs>(action);

    public static EventHandler<TArgs> EventHandler<TTarget, TArgs>(TTarget target, Func<TTarget, EventHandler<TArgs>> actionSource)
        where TTarget : class => Target(target).Handler(actionSource);




    /// <summary>
    /// The Action and Action1 overloads also forward to WeakTarget, while Action2 and Func build
    /// their weak closures directly.
    /// </summary>
    public static Action Action<TTarget>(TTarget target, Action<TTarget> action)
        where TTarget : class => Target(target).Action(action);

    public static Action Action<TTarget>(TTarget target, Func<TTarget, Action> actionSource)
        where TTarget : class => Target(target).Action(actionSource);

    public static Action<TArg> Action1<TTarget, TArg>(TTarget target, Action<TTarget, TArg> action)
        where TTarget : class => Target(target).Action1(action);

    public static Action<TArg> Action1<TTarget, TArg>(TTarget target, Func<TTarget, Action<TArg>> actionSource)
        where TTarget : class => Target(target).Action1(actionSource);

    public static Action<TArg1, TArg2> Action2<TTarget, TArg1, TArg2>(TTarget target, Action<TTarget, TArg1, TArg2> action)
        where TTarget : class
    {
        // Only the target is held weakly; action is captured strongly, so it must reach the target
        // through its parameter rather than by capturing it, or the target stays reachable.
        var weak = new WeakReference<TTarget>(target);
        return (arg1, arg2) =>
        {
            if (weak.TryGetTarget(out var t))
            {
                action(t, arg1, arg2);
            }
        };
    }

    public static Action<TArg1, TArg2> Action2<TTarget, TArg1, TArg2>(TTarget target, Func<TTarget, Action<TArg1, TArg2>> actionSource)
        where TTarget : class
    {
        // actionSource runs on every call with the live target, so the inner delegate is fetched
        // fresh each time rather than cached.
        return Action2<TTarget, TArg1, TArg2>(target, (x, a, b) => actionSource(x)(a, b));
    }

    public static Func<TResult> Func<TTarget, TResult>(TTarget target, Func<TTarget, TResult> function)
        where TTarget : class
    {
        var weak = new WeakReference<TTarget>(target);
        // A collected target gives default(TResult), for example null for a reference type or 0
        // for int, so callers cannot tell that from a real result.
        return () => weak.TryGetTarget(out var t) ? function(t) : default(TResult);
    }

    public static Func<TArg, TResult> Func1<TTarget, TArg, TResult>(TTarget target, Func<TTarget, Func<TArg, TResult>> function)
        where TTarget : class
    {
        var weak = new WeakReference<TTarget>(target);
        // As in Func, the delegate produced by function is obtained again on every call.
        return (arg) => weak.TryGetTarget(out var t) ? function(t)(arg) : default(TResult);
    }

    public static WeakTarget<T> Target<T>(T target) where T : class => new WeakTarget<T>(target);
    public static WeakReference<T> Ref<T>(T obj) where T : class => new WeakReference<T>(obj);

    public static Action Action(Action action)
    {
        if (action.Target == null)
        {
            // static method: target is null
            return action;
        }

        // A delegate's Target is the instance its method runs on; keeping only that weakly, plus
        // the MethodInfo, lets the wrapper avoid a strong reference to it.
        var targetReference = new WeakReference(action.Target);
        var method = action.Method;

        return () =>
        {
            var target = targetReference.Target;
            if (target != null)
            {
                // Exceptions thrown by the method reach the caller wrapped in
                // TargetInvocationException, as MethodInfo.Invoke does.
                method.Invoke(target, null);
            }
        };
    }

    public static Action<T> Action<T>(Action<T> action)
    {
        if (action.Target == null)
        {
            // static method: target is null
            return action;
        }

        var targetReference = new WeakReference(action.Target);
        var method = action.Method;

        return (arg) =>
        {
            var target = targetReference.Target;
            if (target != null)
            {
                // The argument is boxed into an object array for the reflective call.
                method.Invoke(target, new object[] { arg });
            }
        };
    }

    public static Func<T, TResult> Func<T, TResult>(Func<T, TResult> func)
    {
        if (func.Target == null)
        {
            // static method: target is null
            return func;
        }

        var targetReference = new WeakReference(func.Target);
        var method = func.Method;

        return (arg) =>
        {
            var target = targetReference.Target;
            // The object from Invoke is cast back to TResult; a collected target gives default,
            // such as 0 for int.
            return target != null ? (TResult)method.Invoke(target, new object[] { arg }) : default;
        };
    }

    public static EventHandler<TArgs> Handler<TArgs>(Action<object, TArgs> handler)
    {
        if (handler.Target == null)
        {
            // A static handler has no instance to collect, so it is only converted to the
            // EventHandler<TArgs> type.
            return new EventHandler<TArgs>(handler);
        }

        var targetReference = new WeakReference(handler.Target);
        var method = handler.Method;

        return (sender, args) =>
        {
            var target = targetReference.Target;
            if (target != null)
            {
                method.Invoke(target, new object[] { sender, args });
            }
        };
    }

    public static EventHandler Handler(Action<object, EventArgs> handler)
    {
        if (handler.Target == null)
        {
            return new EventHandler(handler);
        }

        var targetReference = new WeakReference(handler.Target);
        var method = handler.Method;

        return (sender, args) =>
        {
            var target = targetReference.Target;
            if (target != null)
            {
                method.Invoke(target, new object[] { sender, args });
            }
        };
    }

    public static EventHandler Handler(Action handler)
    {
        EventHandler MakeHandler(Action action)
        {
            return new EventHandler(
                (sender, args) =>
                {
                    action();
                });
        }

        EventHandler MakeWeakHandler(Action action)
        {
            var targetReference = new WeakReference(action.Target);
            var method = action.Method;

            return (sender, args) =>
            {
                var target = targetReference.Target;
                if (target != null)
                {
                    method.Invoke(target, null);
                }
            };
        }

        // The static case only adapts the parameterless action to the event signature; the
        // instance case also holds its target weakly, and both ignore sender and args.
        return
            handler.Target == null ?
            MakeHandler(handler) :
            MakeWeakHandler(handler);
    }

    /// <summary>
    /// Same weak pattern for collection change notifications: a static handler is converted, and an
    /// instance handler is wrapped.
    /// </summary>
    public static NotifyCollectionChangedEventHandler Handler(Action<object, NotifyCollectionChangedEventArgs> handler)
    {
        if (handler.Target == null)
        {
            return new NotifyCollectionChangedEventHandler(handler);
        }

        var targetReference = new WeakReference(handler.Target);
        var method = handler.Method;

        return (sender, args) =>
        {
            var target = targetReference.Target;
            if (target != null)
            {
                method.Invoke(target, new object[] { sender, args });
            }
        };
    }
}
