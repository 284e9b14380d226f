/*
 * Helpers over reactive enumerables: ObserveChanged merges adds and removals into one stream in
 * arrival order, and ForEach runs an action on each enumerated item.
 */
using System.Reactive.Linq;
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;
#pragma warning disable CS1591

public static class ReactiveEnumerableExtensions
{
    public static IObservable<CollectionItem<T>> ObserveChanged<T>(this IReactiveEnumerable<T> self)
    {
        return Observable.Merge(self.ItemAdded, self.ItemRemoved);
    }

    public static void ForEach<T>(this IReactiveEnumerable<T> self, Action<T> action)
    {
        foreach (var item in self)
        {
            action(item);
        }
    }
}
