/*
 * Fetches sponsor records: one sponsor by tenant and id, or a page of sponsored events from a
 * ready URL with TakeOptions. Both build a RestRequest without an explicit method, execute it
 * through the injected IClient and return the response Data.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Sponsors;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
    public class SponsorsResource
    {
        private IClient client;

        public SponsorsResource(IClient client)
        {
            this.client = client;
        }

        public async Task<Sponsor> Get(string tenant, string id, CancellationToken ct)
        {
            // The tenant and id fill the two placeholders in the route template through
            // AddUrlSegment.
            var request = new RestRequest("{tenant}/api/sponsors/{id}")
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("id", id);
            var result = await client.ExecuteRequestToProtectedUrl<Sponsor>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<TakeResult<SponsoredEvent>> ListSponsoredEvents(
            string url,
            TakeOptions options,
            CancellationToken ct)
        {
            // The url is used as the resource unchanged; only the take options are added.
            var request = new RestRequest(url)
                .AddTakeOptions(options);
            var result = await client.ExecuteRequestToProtectedUrl<TakeResult<SponsoredEvent>>(request, ct).ConfigureAwait(false);
            return result.Data;
        }
    }
}
