/*
 * Loads a tenant's full ticket set with one protected request and returns the deserialized
 * TicketSet as is, with no conversion step.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Tickets;
using Nornetix.Core.HttpServices;
using Nornetix.Core.HttpServices.Services;
using Nornetix.Core.HttpServices.Tools;
using Newtonsoft.Json;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Services.Tickets
{
    public class TicketsHttpService : BaseHttpService, ITicketsHttpService
    {
        public TicketsHttpService(IClient client)
            : base(client)
        {
        }

        public async Task<TicketSet> LoadTicketSet(Tenant tenant, CancellationToken ct)
        {
            // No HTTP method is given here, so the request uses RestRequest's default.
            var request = new RestRequest(tenant.Url("/api/tickets/all"));

            var response = await ExecuteRequestToProtectedUrl<TicketSet>(request, ct);
            return response.Data;
        }
    }
}
