using Nornetix.Core.Data.OfflineContent;

namespace Nornetix.Core.BusinessLogic.OfflineContent.OfflineContentHttpService
{
    /// <summary>
    /// Returns pack metadata only; the content itself is downloaded by the download manager.
    /// </summary>
    public interface IOfflineContentHttpService
    {
        /// <summary>
        /// Gets a file to retrieve the topic pack content.
        /// </summary>
        Task<TopicsPackMetadata> GetTopicsPackInfo(Tenant tenant, CancellationToken ct);
    }
}
