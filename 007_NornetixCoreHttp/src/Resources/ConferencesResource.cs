/*
 * Reads per-session progress for a pass group on a given date. It makes one GET against the
 * tenant's conferences endpoint, sends the group id and date as query parameters, and returns the
 * deserialized array.
 */
using System;
using Nornetix.Core.Data.StudyPlans;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources {
  public class ConferencesResource {
    private readonly IClient client;

    public ConferencesResource(IClient client) {
      this.client = client;
    }

    public async Task<SessionProgress[]> GetProgress(string tenant, int passGroupId, DateTime date, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/conferences/progress", HttpMethod.Get)
        .AddUrlSegment("tenant", tenant)
        .AddQueryParameter("passGroupId", passGroupId)
        .AddQueryParameter("date", date);

      var result = await client.ExecuteRequestToProtectedUrl<SessionProgress[]>(request, ct).ConfigureAwait(false);
      return result.Data;
    }
  }
}
