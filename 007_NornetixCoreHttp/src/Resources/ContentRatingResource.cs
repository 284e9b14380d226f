/*
 * Submits a score for one content item by posting it to the tenant's content rating endpoint, then
 * returns the rating value from the response.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Content;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources {
  public class ContentRatingResource {
    private readonly IClient client;

    public ContentRatingResource(IClient client) {
      this.client = client;
    }

    public async Task<RatingValue> Rate(string tenant, string itemId, ItemType itemType, int score, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/contentrating", System.Net.Http.HttpMethod.Post)
        .AddUrlSegment("tenant", tenant)
        .AddBody(new { itemId, itemType, score });
      var result = await client.ExecuteRequestToProtectedUrl<RatingValue>(request, ct).ConfigureAwait(false);
      return result.Data;
    }
  }
}
