/*
 * Keeps items in a private List and raises Changed for every edit, with a change type and the
 * affected indexes. After edits that can move the count, it also raises PropertyChanged for Count.
 * The Will events fire while the items are still in place, so listeners can read what is about to
 * go. The payload methods hand out a copy of the items and load items back through Load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Nornetix.Core.Presentation.Common;

/// <summary>
/// List that raises Changed with the indexes it touches: Insert after items are added, WillRemove
/// and WillClear before they go, Remove and Clear after, Load when all items are replaced and
/// Modified when one is set.
/// </summary>
public class SimpleDynamicCollection<T> : IDynamicCollection<T>
{
    private readonly List<T> _items = new();

    public event EventHandler<CollectionChangeEventArgs> Changed;
    public event PropertyChangedEventHandler PropertyChanged;

    public int Count => _items.Count;
    public bool IsReadOnly => false;

    public T this[int index]
    {
        get => _items[index];
        set
        {
            _items[index] = value;
            // Setting an item raises no Count change, since the count stays the same.
            Raise(CollectionChangeType.Modified, index);
        }
    }

    public void Add(T item) => Insert(_items.Count, item);

    public void Insert(int index, T item)
    {
        _items.Insert(index, item);
        Raise(CollectionChangeType.Insert, index);
        RaiseCount();
    }

    public void AddRange(IEnumerable<T> items)
    {
        var start = _items.Count;
        _items.AddRange(items);
        // Adding nothing raises nothing. Adding 2 items to a list of 3 reports indexes 3 and 4.
        if (_items.Count == start) return;
        Raise(CollectionChangeType.Insert, Enumerable.Range(start, _items.Count - start).ToArray());
        RaiseCount();
    }

    /// <summary>
    /// Replaces all items at once.
    /// </summary>
    public void Load(IEnumerable<T> items)
    {
        // A null source counts as empty, so Load(null) clears the list and still raises Load with
        // no indexes.
        var list = items?.ToList() ?? new List<T>();
        _items.Clear();
        _items.AddRange(list);
        Raise(CollectionChangeType.Load, Enumerable.Range(0, _items.Count).ToArray());
        RaiseCount();
    }

    public bool Remove(T item)
    {
        var index = _items.IndexOf(item);
        // Only the first equal item is removed. An item that is not found returns false and raises
        // nothing.
        if (index < 0) return false;
        RemoveAt(index);
        return true;
    }

    public void RemoveAt(int index)
    {
        Raise(CollectionChangeType.WillRemove, index);
        _items.RemoveAt(index);
        Raise(CollectionChangeType.Remove, index);
        RaiseCount();
    }

    public void Clear()
    {
        // Every current index is reported before the items go. The Clear event that follows
        // carries no indexes.
        Raise(CollectionChangeType.WillClear, Enumerable.Range(0, _items.Count).ToArray());
        _items.Clear();
        Raise(CollectionChangeType.Clear);
        RaiseCount();
    }

    public int IndexOf(T item) => _items.IndexOf(item);
    public int FindIndex(Predicate<T> match) => _items.FindIndex(match);
    public bool Contains(T item) => _items.Contains(item);
    public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);
    public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Returns a new array, so callers cannot change the list through it.
    /// </summary>
    internal T[] GetTypePayload() => _items.ToArray();

    internal void SetTypedPayload(T[] items) => Load(items);

    private void Raise(CollectionChangeType type, params int[] affectedItems)
    {
        Changed?.Invoke(this, new CollectionChangeEventArgs(type, affectedItems));
    }

    private void RaiseCount()
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
    }
}
