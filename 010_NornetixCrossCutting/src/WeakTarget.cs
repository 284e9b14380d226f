/*
 * Turns callbacks on an object into event handlers and delegates that reach the object only
 * through a weak reference, so subscribing them to a longer-lived source does not keep it alive.
 * Each returned delegate looks the object up when invoked and does nothing, or returns default,
 * once the object has been collected. The simpler overloads forward to the fuller ones. The
 * overloads that take a source ask the object for a delegate on every call.
 */
using System;
using System.Collections.Specialized;

namespace Nornetix.CrossCutting;

public class WeakTarget<T> where T : class
{
    private readonly WeakReference<T> _target;

    /// <summary>
    /// A null target throws InvalidOperationException.
    /// </summary>
    public WeakTarget(T target)
    {
        if (target == null)
        {
            throw new InvalidOperationException();
        }
        _target = new WeakReference<T>(target);
    }

    /// <summary>
    /// Returns null once the target has been collected.
    /// </summary>
    public T? GetTarget()
    {
        return _target.TryGetTarget(out var self) ? self : null;
    }

    /// <summary>
    /// The returned handler holds the passed action strongly, so the action must reach the target
    /// only through its first parameter; capturing the target inside it would keep the target
    /// alive.
    /// </summary>
    public EventHandler Handler(Action<T, object?, EventArgs?> action)
    {
        // Copying the field into a local makes the lambda capture only the weak reference instead
        // of this, so the returned handler does not hold the WeakTarget instance.
        var wref = _target;
        return (sender, args) =>
        {
            if (wref.TryGetTarget(out var self))
            {
                action(self, sender, args);
            }
        };
    }

    public EventHandler Handler(Action<T, EventArgs?> action) =>
        Handler((target, _, args) => action(target, args));

    public EventHandler Handler(Action<T> action) =>
        Handler((target, _, _) => action(target));

    /// <summary>
    /// The source is called on every event, and a null result is skipped.
    /// </summary>
    public EventHandler Handler(Func<T, EventHandler> source) =>
        Handler((target, sender, args) => source(target)?.Invoke(sender, args));

    public EventHandler Handler(Func<T, Action> source) =>
        Handler((target, _, _) => source(target)?.Invoke());

    public EventHandler<TArgs> Handler<TArgs>(Action<T, object?, TArgs?> action)
    {
        var wref = _target;
        return (sender, args) =>
        {
            if (wref.TryGetTarget(out var self))
            {
                action(self, sender, args);
            }
        };
    }

    public EventHandler<TArgs> Handler<TArgs>(Action<T, TArgs?> action) =>
        Handler<TArgs>((target, _, args) => action(target, args));

    public EventHandler<TArgs> Handler<TArgs>(Action<T> action) =>
        Handler<TArgs>((target, _, _) => action(target));

    public EventHandler<TArgs> Handler<TArgs>(Func<T, EventHandler<TArgs>> source) =>
        Handler<TArgs>((target, sender, args) => source(target)?.Invoke(sender, args));

    public EventHandler<TArgs> Handler<TArgs>(Func<T, Action<TArgs?>> source) =>
        Handler<TArgs>((target, _, args) => source(target)?.Invoke(args));

    public EventHandler<TArgs> Handler<TArgs>(Func<T, Action> source) =>
        Handler<TArgs>((target, _, _) => source(target)?.Invoke());

    public NotifyCollectionChangedEventHandler CollectionHandler(Func<T, NotifyCollectionChangedEventHandler> source)
    {
        var wref = _target;
        return (sender, args) =>
        {
            if (wref.TryGetTarget(out var self))
            {
                // Here source must return a handler, because its result is invoked directly.
                source(self).Invoke(sender, args);
            }
        };
    }

    public NotifyCollectionChangedEventHandler CollectionHandler(Action<T> source)
    {
        var wref = _target;
        return (sender, args) =>
        {
            if (wref.TryGetTarget(out var self))
            {
                source(self);
            }
        };
    }

    public NotifyCollectionChangedEventHandler CollectionHandler(Func<T, Action> source)
    {
        var wref = _target;
        return (sender, args) =>
        {
            if (wref.TryGetTarget(out var self))
            {
                source(self)();
            }
        };
    }

    public Action Action(Action<T> action)
    {
        var wref = _target;
        return () =>
        {
            if (wref.TryGetTarget(out var self))
            {
                action(self);
            }
        };
    }

    public Action Action(Func<T, Action> actionSource) =>
        Action((x) => actionSource(x)?.Invoke());

    public Action<TArgs> Action1<TArgs>(Action<T, TArgs> action)
    {
        var wref = _target;
        return (args) =>
        {
            if (wref.TryGetTarget(out var self))
            {
                action(self, args);
            }
        };
    }

    public Action<TArgs> Action1<TArgs>(Func<T, Action<TArgs>> actionSource) =>
        Action1<TArgs>((target, args) => actionSource(target)?.Invoke(args));

    /// <summary>
    /// Yields default(TResult), such as null or zero, once the target has been collected.
    /// </summary>
    public Func<TResult?> Func<TResult>(Func<T, TResult> function)
    {
        var wref = _target;
        return () => wref.TryGetTarget(out var self) ? function(self) : default;
    }
}
