/*
 * Declares asynchronous storage for offline items, named boolean flags and the info of the current
 * content pack. Each item carries its payload as a serialized string beside an id and a title, and
 * FindItem looks one up by id.
 */
namespace Nornetix.Core.BusinessLogic.OfflineContent;

public interface IOfflineContentRepository
{
    Task PutItems(List<OfflineEntity> items);

    Task<int> GetItemsCount();

    Task RemoveAllTopics();

    Task<List<OfflineEntity>> GetItems();

    Task<OfflineEntity> FindItem(string id);

    Task<DateTime> GetLastUpdateTime();

    Task SetFlag(string name, bool isActive);

    Task<bool> IsFlagActive(string name);

    Task SetCurrentPackInfo(PackInfoEntity info);

    Task<PackInfoEntity> GetCurrentPackInfo();

    Task RemovePackInfo();

    public class OfflineEntity
    {
        public string Id { get; set; }

        public string SerializedData { get; set; }

        public string Title { get; set; }
    }

    public class PackInfoEntity
    {
        public string FileName { get; set; }

        public string FileSize { get; set; }
    }
}
