/*
 * Calls the tenant's smart learning API through the injected client, filling {tenant} in every
 * path and returning the deserialized body. The configuration calls read or update the
 * configuration, fetch a proposed adjustment, or accept or decline it. The session calls address
 * one session through the id string placed after sessions in the path. CreateNewSession posts
 * parameters and returns the session; the other calls read the current item, post a response, page
 * through taken items or complete the session.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.HttpServices.Tools;
using Nornetix.Core.Http.Misc;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources {
  
  public class LearningSessionsResource : ILearningSessionsResource {
    private readonly IClient client;

    public LearningSessionsResource(IClient client) {
      this.client = client;
    }

    /// <summary>
    /// Takes only the tenant and sends no query parameters.
    /// </summary>
    public async Task<LearningStats> GetStatistics(string tenant, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/smartlearning/stats", System.Net.Http.HttpMethod.Get)
        .AddUrlSegment("tenant", tenant);
      var result = await client.ExecuteRequestToProtectedUrl<LearningStats>(request, ct).ConfigureAwait(false);
      return result.Data;
    }

    public async Task<Configuration> GetConfiguration(string tenant, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/smartlearning/configuration", System.Net.Http.HttpMethod.Get)
        .AddUrlSegment("tenant", tenant);
      var result = await client.ExecuteRequestToProtectedUrl<Configuration>(request, ct).ConfigureAwait(false);
      return result.Data;
    }

    /// <summary>
    /// Posts the update as the body to the same path GetConfiguration reads, and returns the
    /// configuration from the response.
    /// </summary>
    public async Task<Configuration> UpdateConfiguration(string tenant, ConfigurationUpdateRequest update, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/smartlearning/configuration", System.Net.Http.HttpMethod.Post)
        .AddUrlSegment("tenant", tenant)
        .AddBody(update);
      var result = await client.ExecuteRequestToProtectedUrl<Configuration>(request, ct).ConfigureAwait(false);
      return result.Data;
    }

    public async Task<ConfigurationAdjustment> GetConfigurationAdjustment(string tenant, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/smartlearning/configuration/adjustment", System.Net.Http.HttpMethod.Get)
        .AddUrlSegment("tenant", tenant);
      var result = await client.ExecuteRequestToProtectedUrl<ConfigurationAdjustment>(request, ct).ConfigureAwait(false);
      return result.Data;
    }

    /// <summary>
    /// Accept and decline post no body to sibling paths under the adjustment path, and both
    /// deserialize the response as a Configuration.
    /// </summary>
    public async Task<Configuration> AcceptConfigurationAdjustment(string tenant, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/smartlearning/configuration/adjustment/accept", System.Net.Http.HttpMethod.Post)
        .AddUrlSegment("tenant", tenant);
      var result = await client.ExecuteRequestToProtectedUrl<Configuration>(request, ct).ConfigureAwait(false);
      return result.Data;
    }

    public async Task<Configuration> DeclineConfigurationAdjustment(string tenant, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/smartlearning/configuration/adjustment/decline", System.Net.Http.HttpMethod.Post)
        .AddUrlSegment("tenant", tenant);
      var result = await client.ExecuteRequestToProtectedUrl<Configuration>(request, ct).ConfigureAwait(false);
      return result.Data;
    }

    public async Task<LearningSession> CreateNewSession(string tenant, SessionParameters parameters, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/smartlearning/sessions", System.Net.Http.HttpMethod.Post)
        .AddUrlSegment("tenant", tenant)
        .AddBody(parameters);
      var result = await client.ExecuteRequestToProtectedUrl<LearningSession>(request, ct).ConfigureAwait(false);
      return result.Data;
    }

    /// <summary>
    /// Fills two placeholders, the tenant and the session id, and ignores the response body.
    /// </summary>
    public async Task CompleteSession(string tenant, string id, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/smartlearning/sessions/{id}/complete", System.Net.Http.HttpMethod.Post)
        .AddUrlSegment("tenant", tenant)
        .AddUrlSegment("id", id);
      await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// A GET with no body or query, so the server alone decides which item is current.
    /// </summary>
    public async Task<SessionItem> GetCurrentSessionItem(string tenant, string id, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/smartlearning/sessions/{id}/items/current", System.Net.Http.HttpMethod.Get)
        .AddUrlSegment("tenant", tenant)
        .AddUrlSegment("id", id);
      var result = await client.ExecuteRequestToProtectedUrl<SessionItem>(request, ct).ConfigureAwait(false);
      return result.Data;
    }

    /// <summary>
    /// The reply to the submitted response is deserialized as a NextItemResponse, not as a
    /// SessionItem.
    /// </summary>
    public async Task<NextItemResponse> SubmitSessionItemResponse(string tenant, string id, ItemResponse itemResponse, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/smartlearning/sessions/{id}/responses", System.Net.Http.HttpMethod.Post)
        .AddUrlSegment("tenant", tenant)
        .AddUrlSegment("id", id)
        .AddBody(itemResponse);
      var result = await client.ExecuteRequestToProtectedUrl<NextItemResponse>(request, ct).ConfigureAwait(false);
      return result.Data;
    }

    /// <summary>
    /// Adds paging options to both path placeholders, so one session's taken items can be fetched a
    /// page at a time.
    /// </summary>
    public async Task<TakeResult<TakenSessionItem>> GetTakenItems(string tenant, string id, TakeOptions options, CancellationToken ct) {
      var request = new RestRequest("{tenant}/api/smartlearning/sessions/{id}/items/taken", System.Net.Http.HttpMethod.Get)
        .AddUrlSegment("tenant", tenant)
        .AddUrlSegment("id", id)
        .AddTakeOptions(options);

      var result = await client.ExecuteRequestToProtectedUrl<TakeResult<TakenSessionItem>>(request, ct).ConfigureAwait(false);
      return result.Data;
    }
  }
}
