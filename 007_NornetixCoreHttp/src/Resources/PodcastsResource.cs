/*
 * Wraps the podcast endpoints of a tenant-scoped web API. Each method builds a RestSharp request,
 * passes it to the shared IClient through ExecuteRequestToProtectedUrl and returns the
 * deserialized Data of the result. The tenant name fills the first path segment of every route
 * built here, while one List overload takes a ready URL instead. MarkPlayed is the only call that
 * sends a body, and it returns nothing.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Podcasts;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
    public class PodcastsResource : IPodcastsResource
    {
        /// <summary>
        /// Injected client that executes every request; the class keeps no other state.
        /// </summary>
        private readonly IClient client;

        public PodcastsResource(IClient client)
        {
            this.client = client;
        }

        public async Task<TakeResult<PodcastListItem>> List(
            string tenant,
            PodcastSearchCriteria criteria,
            TakeOptions options,
            CancellationToken ct)
        {
            // criteria is dereferenced without a check, so a null criteria throws
            // NullReferenceException before any request is sent.
            var request = new RestRequest("{tenant}/api/podcasts", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant);
            // Null or empty Query and Specialty are left out of the query string, while order is
            // added unconditionally below.
            if (!string.IsNullOrEmpty(criteria.Query))
                request = request.AddQueryParameter("query", criteria.Query);
            if (!string.IsNullOrEmpty(criteria.Specialty))
                request = request.AddQueryParameter("specialty", criteria.Specialty);
            request = request.AddQueryParameter("order", criteria.Order)
                .AddTakeOptions(options);
            var result = await client.ExecuteRequestToProtectedUrl<TakeResult<PodcastListItem>>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<PodcastItem> Get(string tenant, string id, CancellationToken ct)
        {
            var request = new RestRequest("{tenant}/api/podcasts/{id}", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", id);
            var result = await client.ExecuteRequestToProtectedUrl<PodcastItem>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        /// <summary>
        /// Uses the given url as the resource unchanged, with no tenant segment, and only adds the
        /// TakeOptions.
        /// </summary>
        public async Task<TakeResult<PodcastListItem>> List(string url, TakeOptions options, CancellationToken ct)
        {
            var request = new RestRequest(url, HttpMethod.Get)
                .AddTakeOptions(options);
            var result = await client.ExecuteRequestToProtectedUrl<TakeResult<PodcastListItem>>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task MarkPlayed(string tenant, string podcastId, PodcastAnalyticsInfo info, CancellationToken ct)
        {
            var request = new RestRequest("{tenant}/api/podcasts/{id}/plays", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", podcastId)
                .AddBody(info);
            // Awaits the untyped overload, so completion only means the call finished; no response
            // data is read.
            await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
        }
    }
}
