/*
 * Exposes a List<T> through ISimpleList<T> with only add, remove and enumeration. The list passed
 * in is kept rather than copied, so changes show in the caller's list too, and Clear is added as
 * an extension.
 */
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.CrossCutting.Data.SimpleList;

public class SimpleList<T> : ISimpleList<T>
{
    private readonly List<T> source;
    public SimpleList() : this(new()) { }

    public SimpleList(List<T> source) => this.source = source;

    public IEnumerator<T> GetEnumerator() => source.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    public void Add(T item) => source.Add(item);
    public void Remove(T item) => source.Remove(item);
}

public static class SimpleListExtensions
{
    public static ISimpleList<T> ToSimpleList<T>(this List<T> self) => new SimpleList<T>(self);
    public static void Clear<T>(this ISimpleList<T> self)
    {
        // The loop runs over a ToArray snapshot because, with SimpleList, removing from the list
        // while enumerating it would throw. Each Remove drops one equal item, so duplicates go one
        // per pass.
        foreach(var item in self.ToArray())
        {
            self.Remove(item);
        }
    }
}
