using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

/// <summary>
/// Groups the subscriptions made for each item, so they can be ended with the item.
/// </summary>
public class SubscriptionsTable : IDisposable
{
    private readonly Dictionary<object, CompositeDisposable> subscriptions = new();

    public void Dispose()
    {
        foreach (var (_, value) in this.subscriptions)
            value.Dispose();
        this.subscriptions.Clear();
    }

    /// <summary>
    /// Disposes and forgets the item's subscriptions; an unknown item is ignored.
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
    /// The item's subscriptions, made empty the first time the item is asked for.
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
}
