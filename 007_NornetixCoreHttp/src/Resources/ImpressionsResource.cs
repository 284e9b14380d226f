/*
 * Records an analytics impression by posting it to the tenant's impressions endpoint.
 */
using Nornetix.Core.Data.Analytics;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources {
  public class ImpressionsResource {
    private IClient client;

    public ImpressionsResource(IClient client) {
      this.client = client;
    }

    /// <summary>
    /// The method is not async and returns the client's task directly, so the caller awaits it and
    /// observes any error.
    /// </summary>
    public Task TrackImpression(string tenant, Impression impression, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/impressions", System.Net.Http.HttpMethod.Post)
        .AddUrlSegment("tenant", tenant)
        .AddBody(impression);
      return client.ExecuteRequestToProtectedUrl(request, ct);
    }

  }
}
