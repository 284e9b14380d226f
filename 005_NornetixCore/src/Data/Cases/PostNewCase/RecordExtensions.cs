using Newtonsoft.Json;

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

    /// <summary>
    /// Whether the two records hold the same data, nested lists included (record equality
    /// compares lists by reference).
    /// </summary>
    public static bool DeepEquals<T>(this T self, T other) where T : IRecord<T> =>
        JsonConvert.SerializeObject(self) == JsonConvert.SerializeObject(other);
}
