using System.Collections;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models;

/// <summary>
/// The parts of a case draft of one kind. An item made by New joins the collection once it is
/// saved or attached and leaves it once it is deleted; Added and Removed report each move.
/// </summary>
public class PostingItemCollection<T> : IEnumerable<T>, IAbleToReset
{
    private readonly Func<T> create;
    private readonly Func<T, T, bool> relatesTo;
    private readonly List<T> items = new();
    private readonly Subject<T> added = new();
    private readonly Subject<T> removed = new();
    private readonly Subject<T> itemChanged = new();
    private readonly Subject<Unit> changed = new();

    /// <param name="create">Makes a new item when New is given no factory.</param>
    /// <param name="relatesTo">Tells whether two items stand for the same part; equality when null.</param>
    public PostingItemCollection(Func<T> create, Func<T, T, bool> relatesTo)
    {
        this.create = create;
        this.relatesTo = relatesTo ?? ((x, y) => Equals(x, y));
    }

    public IObservable<T> Added => added;

    public IObservable<T> Removed => removed;

    /// <summary>
    /// Reports an item of the collection that changed.
    /// </summary>
    public IObservable<T> ItemChanged => itemChanged;

    /// <summary>
    /// Reports a change of the items: one added or removed, or a new order.
    /// </summary>
    public IObservable<Unit> Changed => changed;

    public IEnumerator<T> GetEnumerator() => items.ToList().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Makes an item with the factory given, or the collection's own when none is.
    /// </summary>
    public T New(Func<T> create)
    {
        var item = (create ?? this.create)();

        if (item is INotifySave<T> saveable)
        {
            saveable.Saved.Subscribe(x => Add(x));
        }

        if (item is INotifyAttach<T> attachable)
        {
            attachable.Attached.Subscribe(x => Add(x));
        }

        if (item is INotifyDelete<T> deletable)
        {
            deletable.Deleted.Subscribe(x => Remove(x));
        }

        if (item is INotifyChange<T> changeable)
        {
            changeable.Changed.Where(x => items.Contains(x)).Subscribe(itemChanged.OnNext);
        }

        return item;
    }

    /// <summary>
    /// Adds an item unless one that relates to it is already there.
    /// </summary>
    public void Add(T item)
    {
        if (items.Any(x => relatesTo(x, item)))
        {
            return;
        }

        items.Add(item);
        added.OnNext(item);
        changed.OnNext(Unit.Default);
    }

    public void Remove(T item)
    {
        if (items.Remove(item))
        {
            removed.OnNext(item);
            changed.OnNext(Unit.Default);
        }
    }

    /// <summary>
    /// Runs the action for each item there now and for each one added later, as long as
    /// subscriptions lives.
    /// </summary>
    public void RunForEach(CompositeDisposable subscriptions, Action<T> action)
    {
        foreach (var item in this)
        {
            action(item);
        }

        subscriptions.Add(added.Subscribe(action));
    }

    /// <summary>
    /// Removes every item.
    /// </summary>
    public virtual void Reset()
    {
        foreach (var item in items.ToList())
        {
            Remove(item);
        }
    }

    /// <summary>
    /// Puts the items in the order given, items not listed after them; Changed reports it when asked.
    /// </summary>
    public void ApplyNewOrder(IEnumerable<T> order, bool notify)
    {
        var ordered = order.Where(items.Contains).ToList();
        var rest = items.Where(x => !ordered.Contains(x)).ToList();
        items.Clear();
        items.AddRange(ordered.Concat(rest));

        if (notify)
        {
            changed.OnNext(Unit.Default);
        }
    }
}
