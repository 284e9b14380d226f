/*
 * Loads tenant-level site data: the site specification, the index and the landing page. Each comes
 * from one GET on a route under the tenant through the injected IClient. GetSpecification also
 * stamps the tenant name onto the returned specification.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data;
using Index = Nornetix.Core.Data.Index;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
    public class TenantsResource
    {
        private readonly IClient client;

        public TenantsResource(IClient client)
        {
            this.client = client;
        }

        public async Task<SiteSpecification> GetSpecification(string tenant, CancellationToken ct)
        {
            var request = new RestRequest("{tenant}/api/specification", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant);
            var result = await client.ExecuteRequestToProtectedUrl<SiteSpecification>(request, ct).ConfigureAwait(false);
            // SiteId is overwritten with the tenant used for the request, replacing whatever the
            // response held there; a null Data is returned as null, with no assignment.
            if (result.Data != null)
            {
                result.Data.SiteId = tenant;
            }

            return result.Data;
        }

        public async Task<Index> GetIndex(string tenant, CancellationToken ct)
        {
            var request = new RestRequest("{tenant}/api/index", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant);
            // Index here is the aliased Nornetix.Core.Data.Index type, not System.Index.
            var result = await client.ExecuteRequestToProtectedUrl<Index>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<LandingPage> GetLandingPage(string tenant, CancellationToken ct)
        {
            var request = new RestRequest("{tenant}/api/landing-page", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant);
            var result = await client.ExecuteRequestToProtectedUrl<LandingPage>(request, ct).ConfigureAwait(false);
            return result.Data;
        }
    }
}
