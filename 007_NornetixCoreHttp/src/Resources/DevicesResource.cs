/*
 * Registers a device by sending the registration object as the body of a PUT to a root-level
 * devices path that has no tenant segment; the response body is not read.
 */
using Nornetix.Core.Data;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources {
    public class DevicesResource {
    private readonly IClient _client;

    public DevicesResource(IClient client) {
      _client = client;
    }

    public async Task Register(DeviceRegistration registration, CancellationToken ct) {
      var request = new RestRequest("/api/devices", System.Net.Http.HttpMethod.Put)
        .AddBody(registration);
      await _client.ExecuteRequestToProtectedUrl(request, ct).ConfigureAwait(false);
    }
  }
}
