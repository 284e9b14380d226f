/*
 * Fetches bubble chart data over HTTP. Both overloads build a GET request for a caller-supplied
 * URL, which can carry content segments, send it through the injected client's protected-URL call,
 * and return the deserialized body.
 */
using RestSharp.Portable;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.HttpServices.Tools;
using Nornetix.Core.Http.Misc;

namespace Nornetix.Core.Http.Resources {
    public class ChartsResource {
    private readonly IClient client;

    public ChartsResource(IClient client) {
      this.client = client;
    }

    /// <summary>
    /// Delegates to the overload below with a null segment list.
    /// </summary>
    public Task<BubbleChart> GetBubbleChart(string url, CancellationToken ct) {
      return GetBubbleChart(url, null, ct);
    }
    
    public async Task<BubbleChart> GetBubbleChart(string url, IList<ContentSegment> segments, CancellationToken ct) {
      var request = new RestSharp.Portable.RestRequest(url, System.Net.Http.HttpMethod.Get).AddSegments(segments);
      var result = await client.ExecuteRequestToProtectedUrl<BubbleChart>(request, ct).ConfigureAwait(false);
      return result.Data;
    }
    
  }
}
