/*
 * Reads poll data through the injected IClient, and each method sends a single GET and returns the
 * result's Data. GetPollSet and ListPolls take a ready URL. The comment-count and parent lookups
 * build their paths from the tenant and a numeric poll id by string interpolation. ListPolls is
 * the only method that adds TakeOptions.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
    /// <summary>
    /// Unlike the podcast and option-details resources, this class implements no interface, so
    /// callers depend on it directly.
    /// </summary>
    public class PollsResource
    {
        private readonly IClient client;

        public PollsResource(IClient client)
        {
            this.client = client;
        }

        public async Task<PollSet> GetPollSet(string url, CancellationToken ct)
        {
            // The url is used as the request resource unchanged; no segments or parameters are
            // added.
            var request = new RestRequest(url, HttpMethod.Get);
            var result = await client.ExecuteRequestToProtectedUrl<PollSet>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<TakeResult<PollListItem>> ListPolls(string url, TakeOptions options, CancellationToken ct)
        {
            var request = new RestRequest(url, HttpMethod.Get).AddTakeOptions(options);
            var result = await client.ExecuteRequestToProtectedUrl<TakeResult<PollListItem>>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<CommentCountResponse> GetCommentsCount(string tenant, int pollId, CancellationToken ct)
        {
            // For tenant "t" and pollId 5, this gives "t/api/polls/5/comments/count".
            var url = $"{tenant}/api/polls/{pollId}/comments/count";
            var request = new RestRequest(url, HttpMethod.Get);
            var result = await client.ExecuteRequestToProtectedUrl<CommentCountResponse>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<ObjectId> GetParent(string tenant, int pollId, CancellationToken ct)
        {
            // The path is interpolated in full here, and the returned ObjectId is passed on
            // without inspection.
            var url = $"{tenant}/api/poll/{pollId}/parent";
            var request = new RestRequest(url, HttpMethod.Get);
            var result = await client.ExecuteRequestToProtectedUrl<ObjectId>(request, ct).ConfigureAwait(false);
            return result.Data;
        }
    }
}
