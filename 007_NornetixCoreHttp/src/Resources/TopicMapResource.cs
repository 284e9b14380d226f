/*
 * Fetches the tenant's topic map with one request through the injected IClient and returns the
 * deserialized TopicMap from the response Data.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Topics;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
    public class TopicMapResource
    {
        private readonly IClient _client;

        public TopicMapResource(IClient client)
        {
            _client = client;
        }

        public async Task<TopicMap> Get(string tenant, CancellationToken ct)
        {
            // No HttpMethod is passed, so the RestRequest constructor's default method is used.
            var request = new RestRequest("{tenant}/api/topicmap")
                .AddUrlSegment("tenant", tenant);
            var result = await _client.ExecuteRequestToProtectedUrl<TopicMap>(request, ct).ConfigureAwait(false);
            return result.Data;
        }
    }
}
