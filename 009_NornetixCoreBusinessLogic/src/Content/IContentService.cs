/*
 * Declares per-item user attributes, tagging of items by ItemType and ID, a summary, paged tagged
 * items, and an observable stream of ItemTag values.
 */
using Nornetix.Core.Data.Common;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Content
{
    public interface IContentService
    {
        Task<ContentUserAttributes> GetAttibutes(ItemType itemType, string itemId, CancellationToken ct);

        Task AddTag(ItemType itemType, string itemId, CancellationToken ct);

        Task RemoveTag(ItemType itemType, string itemId, CancellationToken ct);

        /// <summary>
        /// Like WatchTags, it has no counterpart in IHttpContentService.
        /// </summary>
        Task SetTag(ItemType itemType, string itemId, bool isTagged, CancellationToken ct);

        Task<Summary> GetSummary(CancellationToken ct);

        Task<TakeResult<ContentItem>> GetTaggedItems(ItemType itemType, TakeOptions options, CancellationToken ct);

        IObservable<ItemTag> WatchTags();
    }
}
