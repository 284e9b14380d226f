/*
 * Wraps subscribing to and unsubscribing from CollectionChanged in method form, and Events returns
 * the same collection instance for fluent calls.
 */
using System.Collections.Specialized;
namespace Nornetix.Core.Presentation.Common;

public static class NotifyCollectionChangedExtensions
{
    public static void AddChangedHandler(this INotifyCollectionChanged collection, NotifyCollectionChangedEventHandler handler)
    {
        collection.CollectionChanged += handler;
    }
    
    public static void RemoveChangedHandler(this INotifyCollectionChanged collection, NotifyCollectionChangedEventHandler handler)
    {
        collection.CollectionChanged -= handler;
    }

    /// <summary>
    /// Returns the argument unchanged and creates no wrapper or copy.
    /// </summary>
    public static INotifyCollectionChanged Events(this INotifyCollectionChanged collection) => collection;
}
