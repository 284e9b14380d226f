/*
 * Keeps a list in which no two items match under a comparison delegate. Adding a matching item is
 * refused, and inserting one moves it instead. Every lookup, add and remove scans the whole list
 * with that delegate, and the default delegate calls Equals on the stored item.
 */
using System.Collections;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.CrossCutting.Data;

/// <summary>
/// Collection of distinct items
/// thread-unsafe!
/// </summary>
public class DistinctCollection<T> : IEnumerable<T>, ISimpleList<T>
{
    private readonly Func<T, T, bool> compare;
    private readonly List<T> items = new();

    public DistinctCollection(Func<T, T, bool> compare)
    {
        this.compare = compare;
    }

    public DistinctCollection()
    {
        compare = (x, y) => x.Equals(y);
    }

    public IEnumerator<T> GetEnumerator()
        => items.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    
    public bool TryToAdd(T item)
    {
        if (items.Any(x => compare(x, item)))
        {
            return false;
        }
        items.Add(item);
        return true;
    }

    public void Clear()
        => items.Clear();

    public bool Contains(T item)
        => items.Any(x => compare(x, item));

    public void CopyTo(T[] array, int arrayIndex)
        => items.CopyTo(array, arrayIndex);

    /// <summary>
    /// Removes every match, not only the first, and returns true if at least one item was removed.
    /// </summary>
    public bool TryToRemove(T item)
        => items.RemoveAll(x => compare(x, item)) > 0;

    public int Count => items.Count;

    public bool IsReadOnly => false;

    public int IndexOf(T item)
        => items.IndexOfOrDefault(x => compare(x, item)) ?? -1;

    public void Insert(int index, T item)
    {
        // The count is taken before the removal. For [a,b,c] and Insert(3,b), b is removed to
        // leave [a,c]; 3 <= 3, so the index clamps to 2 and the result is [a,c,b]. An index past
        // the original count is passed on unchanged, and List.Insert throws.
        var count = items.Count;
        items.RemoveAll(x => compare(x, item));
        items.Insert(index <= count ? System.Math.Min(index, items.Count) : index, item);
    }

    public void RemoveAt(int index)
        => items.RemoveAt(index);

    public T this[int index]
    {
        get => items[index];
        set => items[index] = value;
    }

    /// <summary>
    /// A duplicate is dropped silently, because the result of TryToAdd is discarded.
    /// </summary>
    public void Add(T item)
        => TryToAdd(item);

    public void Remove(T item)
        => TryToRemove(item);
}
