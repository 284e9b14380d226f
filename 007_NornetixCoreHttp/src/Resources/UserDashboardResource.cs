/*
 * Fetches the user dashboard for a tenant, optionally for one day, through the authenticated
 * client path.
 */
using System.Net.Http;
using Nornetix.Core.Data;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
    public class UserDashboardResource
    {
        readonly IClient client;

        public UserDashboardResource(
            IClient client)
        {
            this.client = client;
        }

        public async Task<UserDashboard> Get(
            string tenant,
            DateTime? date,
            CancellationToken ct)
        {
            // No HTTP method is given, so the library's default is used.
            IRestRequest request = new RestRequest(
                "{tenant}/api/userdashboard");

            request.AddUrlSegment(nameof(tenant), tenant);

            // Without a date, no parameter is sent; with one, only the calendar date in yyyy-MM-dd
            // form is sent and the time of day is dropped.
            if (date != null)
            {
                request.AddQueryParameter("date", date.Value.ToString("yyyy-MM-dd"));
            }

            var response = await client
                .ExecuteRequestToProtectedUrl<UserDashboard>(request, ct)
                .ConfigureAwait(false);

            return response.Data;
        }
    }
}
