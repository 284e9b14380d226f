namespace Nornetix.Core.Data.Cases.PostNewCase;

public static class RecordExtensions
{
    /// <summary>
    /// Each item is copied through its own DeepClone, so the new list shares no items with the
    /// source. Empty input gives an empty list.
    /// </summary>
    public static List<T> DeepClone<T>(this IEnumerable<T> original) where T : IRecord<T>
    {
        var clone = new List<T>();
        foreach (var item in original)
        {
            clone.Add(item.DeepClone());
        }
        return clone;
    }
}
