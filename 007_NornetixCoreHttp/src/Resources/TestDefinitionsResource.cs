/*
 * Creates test definitions on the server, either a personal test or a group test. Each is posted
 * as the request body to its own route under the tenant. Both go through the injected IClient and
 * return the TestConstructionResult from the response Data, so callers read the outcome from that
 * object.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.QBank.Construction;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
    public class TestDefinitionsResource
    {
        private readonly IClient _client;

        public TestDefinitionsResource(IClient client)
        {
            _client = client;
        }

        public async Task<TestConstructionResult> CreatePersonalTest(string tenant, PersonalTestConstruction definition, CancellationToken ct)
        {
            // The whole definition object is the body, and nothing is sent in the query string.
            var request = new RestRequest("{tenant}/api/testdefinitions/personal", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddBody(definition);
            var result = await _client.ExecuteRequestToProtectedUrl<TestConstructionResult>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<TestConstructionResult> CreateGroupTest(string tenant, GroupTestConstruction definition, CancellationToken ct)
        {
            // Same flow as CreatePersonalTest, posting to the "group" route instead.
            var request = new RestRequest("{tenant}/api/testdefinitions/group", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddBody(definition);
            var result = await _client.ExecuteRequestToProtectedUrl<TestConstructionResult>(request, ct).ConfigureAwait(false);
            return result.Data;
        }
    }
}
