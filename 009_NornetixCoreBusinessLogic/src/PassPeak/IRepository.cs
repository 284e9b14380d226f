/*
 * Stores items and specialties locally. Each kind has its own revision string, read and written
 * through a separate getter and setter, and GetItems returns a dictionary keyed by string.
 */
using Nornetix.Core.Data.PassPeak;

namespace Nornetix.Core.BusinessLogic.PassPeak
{
    public interface IRepository
    {
        Task<string> GetItemsRevision();
        Task SetItemsRevision(string revision);
        Task<Item> GetItem(string id);
        Task<IDictionary<string, Item>> GetItems(IEnumerable<string> identifiers);
        Task PutItems(IList<Item> items);

        Task<string> GetSpecialtiesRevision();
        Task SetSpecialtiesRevision(string revision);
        Task<SpecialtyItem> GetSpecialty(string id);
        Task PutSpecialties(IList<SpecialtyItem> items);
    }
}
