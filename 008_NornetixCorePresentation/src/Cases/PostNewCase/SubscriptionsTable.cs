/*
 * Keeps one CompositeDisposable per object key, so all subscriptions bound to an item can be
 * dropped together. Composites are created on first lookup by the indexer. ResetFor disposes a
 * key's composite and removes it. Dispose does the same for every key and empties the table.
 */
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class SubscriptionsTable : IDisposable
{
    public void Dispose()
    {
        foreach (var (_, value) in this.subscriptions)
            value.Dispose();
        this.subscriptions.Clear();
    }

    /// <summary>
    /// A key with no entry is ignored. After a reset, the next indexer lookup creates a new, empty
    /// composite.
    /// </summary>
    public void ResetFor(object item)
    {
        if (this.subscriptions.TryGetValue(item, out var composite))
        {
            composite.Dispose();
            this.subscriptions.Remove(item);
        }
    }

    /// <summary>
    /// Drops the item's subscriptions and hands out a fresh composite for it.
    /// </summary>
    public CompositeDisposable ResetAndGetFor(object item)
    {
        ResetFor(item);
        return this[item];
    }

    /// <summary>
    /// Keys are matched with the dictionary's default equality for object, and a missing key is
    /// added with a new composite rather than throwing.
    /// </summary>
    public CompositeDisposable this[object item]
    {
        get
        {
            if (this.subscriptions.TryGetValue(item, out var value))
                return value;
            value = new CompositeDisposable();
            this.subscriptions.Add(item, value);
            return value;
        }
    }

    private readonly Dictionary<object, CompositeDisposable> subscriptions = new();
}
