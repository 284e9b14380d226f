/*
 * Two-key dictionary where reading a missing pair creates, stores and returns a
 * default-constructed value, which is why TValue needs a parameterless constructor. Storage is
 * nested: an outer dictionary keyed by the first key holds inner dictionaries keyed by the second.
 */
namespace Nornetix.CrossCutting.Data.DictionaryModels;

public class MultidimentionalNullSafeDictionary<TKey1, TKey2, TValue>
    where TValue : new()
{
    private readonly Dictionary<TKey1, Dictionary<TKey2, TValue>> source = new();
    public TValue this[TKey1 key1, TKey2 key2]
    {
        get
        {
            if(source.TryGetValue(key1, out var val))
            {
                if(val.TryGetValue(key2, out var val2))
                {
                    return val2;
                }

                val[key2] = new();
                return val[key2];
            }

            // Neither key is present, so the inner dictionary must be created before the new value
            // can be stored under key2.
            source[key1] = new();
            source[key1][key2] = new();

            return source[key1][key2];
        }
        set
        {
            if(!source.TryGetValue(key1, out _))
            {
                source[key1] = new();
            }
            source[key1][key2] = value;
        }
    }

    public void Clear() => source.Clear();

    /// <summary>
    /// Flattens every inner dictionary, so it also includes entries that the getter inserted merely
    /// by being read.
    /// </summary>
    public IEnumerable<TValue> Values => source.SelectMany(x => x.Value.Values);
}
