/*
 * Wraps event endpoints under the root /api path, with no tenant segment. The lookups return the
 * deserialized body, while the two tracking calls return only the HTTP status code and leave it to
 * the caller to decide what counts as success. Each method except TrackLead takes a single
 * identifier that fills the {id} placeholder; TrackLead sends a body instead.
 */
using System.Net;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Events;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources {
  public class EventsResource {
    
    private readonly IClient client;

    public EventsResource(IClient client) {
      this.client = client;
    }

    /// <summary>
    /// The string id is substituted into the {id} placeholder, and every lookup below uses the same
    /// pattern.
    /// </summary>
    public async Task<Event> Get(string id, CancellationToken ct) {
      var request = new RestRequest("/api/events/{id}", System.Net.Http.HttpMethod.Get).AddUrlSegment("id", id);
      var response = await client.ExecuteRequestToProtectedUrl<Event>(request, ct).ConfigureAwait(false);
      return response.Data;
    }

    public async Task<HttpStatusCode> TrackLead(TrackLeadRequest trackLeadRequest, CancellationToken ct) {
      var request = new RestRequest("/api/events/tracklead", System.Net.Http.HttpMethod.Post).AddBody(trackLeadRequest);
      // No type argument is given, so no body is deserialized and only the status code is
      // returned.
      var response = await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
      return response.StatusCode;
    }

    public async Task<HttpStatusCode> TrackSponsorClick(int id, CancellationToken ct) {
      // Here the id is an int, unlike the string ids of the other calls, and the POST carries no
      // body.
      var request = new RestRequest("/api/events/tracksponsor/{id}/click", System.Net.Http.HttpMethod.Post).AddUrlSegment("id", id);
      var response = await client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
      return response.StatusCode;
    }

    public async Task<ResourceLink> GetPollsLink(string id, CancellationToken ct) {
      var request = new RestRequest("/api/events/{id}/pollsLink", System.Net.Http.HttpMethod.Get).AddUrlSegment("id", id);
      var response = await client.ExecuteRequestToProtectedUrl<ResourceLink>(request, ct).ConfigureAwait(false);
      return response.Data;
    }

    public async Task<IList<ResourceLink>> GetAttendeeLinks(string id, CancellationToken ct) {
      var request = new RestRequest("/api/events/{id}/attendees/types", System.Net.Http.HttpMethod.Get).AddUrlSegment("id", id);
      var response = await client.ExecuteRequestToProtectedUrl<IList<ResourceLink>>(request, ct).ConfigureAwait(false);
      return response.Data;
    }

    public async Task<Sponsorship> GetSponsors(string id, CancellationToken ct) {
      var request = new RestRequest("/api/events/{id}/sponsors", System.Net.Http.HttpMethod.Get).AddUrlSegment("id", id);
      var response = await client.ExecuteRequestToProtectedUrl<Sponsorship>(request, ct).ConfigureAwait(false);
      return response.Data;
    }

    /// <summary>
    /// Same as GetSponsors, but on the featured sub-path.
    /// </summary>
    public async Task<Sponsorship> GetFeaturedSponsors(string id, CancellationToken ct) {
      var request = new RestRequest("/api/events/{id}/sponsors/featured", System.Net.Http.HttpMethod.Get).AddUrlSegment("id", id);
      var response = await client.ExecuteRequestToProtectedUrl<Sponsorship>(request, ct).ConfigureAwait(false);
      return response.Data;
    }
  }
}
