/*
 * Mirrors IContentService with a Tenant as the first parameter, minus SetTag and WatchTags.
 */
using Nornetix.Core.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Content
{
    public interface IHttpContentService
    {
        Task<ContentUserAttributes> GetAttibutes(Tenant tenant, ItemType itemType, string itemId, CancellationToken ct);

        Task AddTag(Tenant tenant, ItemType itemType, string itemId, CancellationToken ct);

        Task RemoveTag(Tenant tenant, ItemType itemType, string itemId, CancellationToken ct);

        Task<Summary> GetSummary(Tenant tenant, CancellationToken ct);

        /// <summary>
        /// Paged by TakeOptions, and returns a TakeResult of ContentItem.
        /// </summary>
        Task<TakeResult<ContentItem>> GetTaggedItems(Tenant tenant, ItemType itemType, TakeOptions options, CancellationToken ct);
    }
}
