/*
 * Podcast queries that list, fetch and record plays, with lists returned as TakeResult pages.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Podcasts;

namespace Nornetix.Core.Http.Resources
{
    public interface IPodcastsResource
    {
        Task<TakeResult<PodcastListItem>> List(string tenant, PodcastSearchCriteria criteria, TakeOptions options, CancellationToken ct);

        /// <summary>
        /// This overload takes a URL in place of the tenant and search criteria, and paging still
        /// comes from TakeOptions.
        /// </summary>
        Task<TakeResult<PodcastListItem>> List(string url, TakeOptions options, CancellationToken ct);

        Task<PodcastItem> Get(string tenant, string id, CancellationToken ct);

        Task MarkPlayed(string tenant, string podcastId, PodcastAnalyticsInfo info, CancellationToken ct);
    }
}
