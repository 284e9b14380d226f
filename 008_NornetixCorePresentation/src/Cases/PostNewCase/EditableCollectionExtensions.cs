/*
 * Extension helpers that build bulk edits out of single Add, Insert, Remove and RemoveAt calls, so
 * each element change raises its own event.
 */
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public static class EditableCollectionExtensions
{
    // ReSharper disable BadListLineBreaks
    // ReSharper disable PossibleNullReferenceException
    
    public static void Clear<T>(this IEditableCollection<T> self)
    {
        while (self.Any())
        {
            // Each pass removes the head, so clearing [a, b, c] raises three removals, each at
            // index 0.
            self.RemoveAt(0);
        }
    }
    
    public static void Move<T>(this ISimpleIndexedList<T> self, int from, int to)
    {
        var element = self.ElementAt(from);
        self.RemoveAt(from);
        // The target index applies to the list after removal: moving 0 to 2 in [a, b, c] yields
        // [b, c, a].
        self.         Insert(to, element);
    }

    public static void AddRange<T>(this IEditableCollection<T> self, params IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            // One Add per item, so each item raises its own ItemAdded event.
            self.Add(item);
        }
    }

    public static void AddIfNotNull<T>(this IEditableCollection<T> self, T item) where T : class
    {
        if (item is not null)
        {
            self.Add(item);
        }
    }

    public static void RemoveIfNotNull<T>(this IEditableCollection<T> self, T item) where T : class
    {
        if (item is not null)
        {
            self.Remove(item);
        }
    }

    public static void ForEach<T>(this IEditableCollection<T> self, Action<T> action)
    {
        foreach (var item in self)
        {
            action(item);
        }
    }
    
    // ReSharper restore BadListLineBreaks
    // ReSharper restore PossibleNullReferenceException
}
