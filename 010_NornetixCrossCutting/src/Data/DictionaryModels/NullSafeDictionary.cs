/*
 * Single-key dictionary whose indexer read inserts and returns a new TValue for an absent key
 * instead of throwing. A read can therefore grow the collection, and Values and enumeration pass
 * straight through to the inner Dictionary.
 */
using System.Collections;

namespace Nornetix.CrossCutting.Data.DictionaryModels;

public class NullSafeDictionary<TKey, TValue> :
    IEnumerable<KeyValuePair<TKey,TValue>>
    where TValue : new()
{
    private readonly Dictionary<TKey, TValue> source = new();
    public TValue this[TKey key]
    {
        get
        {
            if(source.TryGetValue(key, out var val))
            {
                return val;
            }

            // The value is stored before it is returned, so later reads of the same key get this
            // entry rather than another new one.
            source[key] = new();
            return source[key];
        }
        set => source[key] = value;
    }

    public void Clear() => source.Clear();

    public IEnumerable<TValue> Values => source.Values;

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => source.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
