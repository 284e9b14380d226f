/*
 * Keeps a list of items behind one lock and publishes each insertion and removal, with the item
 * and its list position, to Rx subjects exposed as ItemAdded and ItemRemoved. Each mutator changes
 * the list and raises its event inside the same lock, so subscribers run while the lock is held
 * and see events in mutation order. Enumeration copies the list under the lock and walks the copy,
 * so later changes don't affect a loop already running.
 */
using System.Collections;
using System.Reactive.Subjects;
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class EditableCollection<T> : IEditableCollection<T>
{
    #region Constructors

    public EditableCollection() { }
        
    public EditableCollection(IEnumerable<T> source)
    {
        // The source is copied into a new list, so later changes to the caller's sequence are not
        // seen here.
        this.source = source.ToList();
    }

    #endregion

    #region Enumerable

    private readonly object                              criticalSection = new();
    private readonly List<T>                             source          = new();
    private readonly Subject<CollectionItem<T>>          itemAdded       = new();
    private readonly Subject<CollectionItem<T>>          itemRemoved     = new();
    
    // ReSharper disable PossibleMultipleEnumerations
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
    
    public void Add(T item)
    {
        CollectionItem<T> data = new() { Value = item };
        lock (criticalSection)
        {
            source.Add(item);
            // IndexOf finds the first equal element, so with duplicates the reported index can be
            // earlier than where the item went: adding b to [b, c] reports 0, not 2.
            data.IndexInArray = source.IndexOf(item);
            itemAdded.OnNext(data);
        }
    }
    
    public void Insert(int index, T item)
    {
        CollectionItem<T> data = new() { Value = item };
        lock (criticalSection)
        {
            source.Insert(index, item);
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
            // If the item is absent, IndexOf gives -1, Remove changes nothing, and ItemRemoved
            // still fires with index -1.
            source.Remove(item);
            itemRemoved.OnNext(data);
        }
    }
    
    public void RemoveAt(int index)
    {
        lock (criticalSection)
        {
            CollectionItem<T> data = new()
                                     {
                                         Value        = source[index],
                                         IndexInArray = index
                                     };
            source.RemoveAt(index);
            itemRemoved.OnNext(data);
        }
    }
    
    public IObservable<CollectionItem<T>> ItemAdded   => itemAdded;
    public IObservable<CollectionItem<T>> ItemRemoved => itemRemoved;
    
    #endregion
}
