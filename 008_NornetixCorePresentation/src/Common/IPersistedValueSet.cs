/*
 * Provides a Toggle helper and two in-memory IPersistedValueSet implementations.
 * InMemoryPersistedValueSet owns a private HashSet built from optional initial values.
 * HashSetProxyPersistedValueSet writes through to a HashSet supplied by the caller. In both, Add
 * and Remove change memory right away and return already completed tasks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Common;

public static class PersistedValueSetExtensions
{
    /// <summary>
    /// Adds the value when absent and removes it when present; for a set {1}, Toggle(1) leaves {}
    /// and Toggle(2) then gives {2}.
    /// </summary>
    public static Task Toggle<T>(this IPersistedValueSet<T> set, T value)
    {
        if (!set.Contains(value))
            return set.Add(value);

        return set.Remove(value);
    }
}

public class InMemoryPersistedValueSet<T> : IPersistedValueSet<T>
{
    private readonly HashSet<T> _inner;
    public HashSet<T> Set => _inner;

    public InMemoryPersistedValueSet(IEnumerable<T>? values = null)
    {
        // A null argument gives an empty set, and duplicate initial values collapse into one
        // entry.
        _inner = new HashSet<T>(values ?? Enumerable.Empty<T>());
    }

    public bool Contains(T value)
    {
        return _inner.Contains(value);
    }

    public Task Add(T value)
    {
        _inner.Add(value);
        return Task.FromResult(0);
    }

    public Task Remove(T value)
    {
        _inner.Remove(value);
        return Task.FromResult(0);
    }

    /// <summary>
    /// Adds on top of the current contents without clearing, so values already in the set stay.
    /// </summary>
    internal void SetValues(IEnumerable<T>? values)
    {
        foreach (var v in values ?? Enumerable.Empty<T>())
        {
            _inner.Add(v);
        }
    }
}

public class HashSetProxyPersistedValueSet<T> : IPersistedValueSet<T>
{
    private readonly HashSet<T> _set;

    /// <summary>
    /// Keeps the caller's set reference, so changes made here and by the caller show up on both
    /// sides.
    /// </summary>
    public HashSetProxyPersistedValueSet(HashSet<T> set)
    {
        _set = set;
    }
    
    public HashSet<T> Set => _set;

    public bool Contains(T value)
        => _set.Contains(value);

    public Task Add(T value)
    {
        _set.Add(value);
        return Task.FromResult(0);
    }

    public Task Remove(T value)
    {
        _set.Remove(value);
        return Task.FromResult(0);
    }
}
