/*
 * Keeps items and specialties in memory, keyed by their ids, each set with a revision string that
 * starts null. One AsyncLock guards all four fields, so every read, lookup and batch put runs
 * alone and no reader sees a half-applied batch.
 */
using Nornetix.CrossCutting;
namespace Nornetix.Core.BusinessLogic.PassPeak;

internal class InMemoryRepository : IRepository
{
    private readonly AsyncLock _lock = new();

    private readonly Dictionary<string, Data.PassPeak.Item> _items = new();

    private string _itemsRevision;

    public async Task<string> GetItemsRevision()
    {
        using (await _lock.LockAsync().ConfigureAwait(false))
        {
            return _itemsRevision;
        }
    }

    public async Task SetItemsRevision(string revision)
    {
        using (await _lock.LockAsync().ConfigureAwait(false))
        {
            _itemsRevision = revision;
        }
    }

    public async Task<Data.PassPeak.Item> GetItem(string id)
    {
        using (await _lock.LockAsync().ConfigureAwait(false))
        {
            // A missing id yields null instead of throwing.
            _items.TryGetValue(id, out var value);
            return value;
        }
    }

    public async Task<IDictionary<string, Data.PassPeak.Item>> GetItems(IEnumerable<string> identifiers)
    {
        var result = new Dictionary<string, Data.PassPeak.Item>();
        using (await _lock.LockAsync().ConfigureAwait(false))
        {
            // Identifiers are enumerated inside the lock. Ids that are not stored are skipped and
            // a repeated id gives one entry, so the result can be smaller than the input.
            foreach (var id in identifiers)
            {
                if (_items.ContainsKey(id))
                {
                    result[id] = _items[id];
                }
            }
        }
        return result;
    }

    public async Task PutItems(IList<Data.PassPeak.Item> items)
    {
        using (await _lock.LockAsync().ConfigureAwait(false))
        {
            foreach (var item in items)
            {
                // Last write wins: a later item with the same ItemId replaces the earlier one,
                // both within this batch and across calls.
                _items[item.ItemId] = item;
            }
        }
    }

    private readonly Dictionary<string, Data.PassPeak.SpecialtyItem> _specialties = new();

    private string _specialtiesRevision;

    public async Task<string> GetSpecialtiesRevision()
    {
        using (await _lock.LockAsync().ConfigureAwait(false))
        {
            return _specialtiesRevision;
        }
    }

    public async Task SetSpecialtiesRevision(string revision)
    {
        using (await _lock.LockAsync().ConfigureAwait(false))
        {
            _specialtiesRevision = revision;
        }
    }

    public async Task<Data.PassPeak.SpecialtyItem> GetSpecialty(string id)
    {
        using (await _lock.LockAsync().ConfigureAwait(false))
        {
            _specialties.TryGetValue(id, out var value);
            return value;
        }
    }

    public async Task PutSpecialties(IList<Data.PassPeak.SpecialtyItem> items)
    {
        using (await _lock.LockAsync().ConfigureAwait(false))
        {
            foreach (var item in items)
            {
                // Uses the same upsert rule as PutItems, keyed by SpecialtyId. Stored entries that
                // are absent from the list are kept, not removed.
                _specialties[item.SpecialtyId] = item;
            }
        }
    }
}
