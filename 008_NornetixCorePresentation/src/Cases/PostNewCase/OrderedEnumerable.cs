/*
 * Keeps items in ascending IComparable order behind one lock and publishes additions and removals,
 * with the affected position, to Rx subjects. Each Add re-sorts the whole list, and there is no
 * Insert because position follows from order. Events fire inside the lock, and enumeration walks a
 * copy taken under it.
 */
using System.Collections;
using System.Reactive.Subjects;
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;
#pragma warning disable CS1591

public class OrderedEnumerable<T> : IReactiveEnumerable<T> 
    where T : IComparable<T>
{
    #region Enumerable
    
    private readonly object                              criticalSection = new();
    private readonly List<T>                             source = new();
    private readonly Subject<CollectionItem<T>>          itemAdded = new();
    private readonly Subject<CollectionItem<T>>          itemRemoved = new();
    
    public void Add(T item)
    {
        CollectionItem<T> data = new() { Value = item };
        lock (criticalSection)
        {
            source.Add(item);
            source.Sort();
            // The index is taken after sorting: adding 4 to [1, 3, 5] gives [1, 3, 4, 5] and
            // reports 2; when an equal element is already present, IndexOf reports the first one.
            data.IndexInArray = source.IndexOf(item);
            itemAdded.OnNext(data);
        }
    }
    
    public void Remove(T item)
    {
        lock (criticalSection)
        {
            CollectionItem<T> data = new()
                                     {
                                         Value        = item,
                                         IndexInArray = source.IndexOf(item)
                                     };
            source.Remove(item);
            itemRemoved.OnNext(data);
        }
    }
    
    public void RemoveAt(int index)
    {
        lock (criticalSection)
        {
            // An index out of range throws from the indexer before the list changes or any event
            // is raised.
            CollectionItem<T> data = new()
                                     {
                                         Value        = source[index],
                                         IndexInArray = index
                                     };
            source.RemoveAt(index);
            itemRemoved.OnNext(data);
        }
    }
    
    public IEnumerator<T> GetEnumerator()
    {
        T[] copyMade;
        lock (criticalSection)
        {
            copyMade = new T[source.Count];
            source.CopyTo(copyMade);
        }

        return copyMade.ToList().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public IObservable<CollectionItem<T>> ItemAdded   => itemAdded;
    public IObservable<CollectionItem<T>> ItemRemoved => itemRemoved;
    
    #endregion
}
