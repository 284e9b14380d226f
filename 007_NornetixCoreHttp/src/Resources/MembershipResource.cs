/*
 * Fetches membership data for a tenant with one GET on the tenant's membership path and returns
 * the deserialized body.
 */
using Nornetix.Core.Data;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources {
  public class MembershipResource {
    private readonly IClient _client;

    public MembershipResource(IClient client) {
      _client = client;
    }

    public async Task<Membership> Get(string tenant, CancellationToken ct) {
      // tenant replaces the {tenant} placeholder, and the request carries no query parameters or
      // body.
      var request = new RestRequest("{tenant}/api/membership", System.Net.Http.HttpMethod.Get).AddUrlSegment("tenant", tenant);
      var result = await _client.ExecuteRequestToProtectedUrl<Membership>(request, ct).ConfigureAwait(false);
      return result.Data;
    }
  }
}
