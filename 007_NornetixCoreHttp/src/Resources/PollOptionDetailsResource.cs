/*
 * Reads per-option vote details for a poll: how votes spread over countries, and the experts. Both
 * methods follow one pattern: they interpolate the tenant and ids into a path, send a GET through
 * the injected IClient and return the response Data.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
    public class PollOptionDetailsResource : IPollOptionDetailsResource
    {
        private readonly IClient client;

        public PollOptionDetailsResource(IClient client)
        {
            this.client = client;
        }

        public async Task<VoteCountriesInfo> GetCountriesCount(string tenant, int pollId, int optionId, CancellationToken ct)
        {
            // The path is complete before the RestRequest is created, with no AddUrlSegment step;
            // for example, tenant "t", pollId 7 and optionId 2 give
            // "t/api/polls/7/options/2/countries".
            var url = $"{tenant}/api/polls/{pollId}/options/{optionId}/countries";
            var request = new RestRequest(url, HttpMethod.Get);
            var result = await client.ExecuteRequestToProtectedUrl<VoteCountriesInfo>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<VoteExperts> GetExperts(string tenant, int pollId, int optionId, CancellationToken ct)
        {
            // Same route shape as GetCountriesCount, ending in "experts" instead of "countries".
            var url = $"{tenant}/api/polls/{pollId}/options/{optionId}/experts";
            var request = new RestRequest(url, HttpMethod.Get);
            var result = await client.ExecuteRequestToProtectedUrl<VoteExperts>(request, ct).ConfigureAwait(false);
            return result.Data;
        }
    }
}
