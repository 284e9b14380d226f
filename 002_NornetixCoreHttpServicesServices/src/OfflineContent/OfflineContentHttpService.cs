/*
 * Fetches topics-pack metadata for a tenant over its own HttpClient instead of a shared REST
 * client. The constructor builds that client once: an authenticating handler wraps a plain
 * HttpClientHandler, the base address comes from AppConfig, and a User-Agent header is added when
 * the device type is known. Every request made through the client gets a bearer token from the
 * authenticator, and gets one retry with a refreshed token when the server answers 401 or 403.
 * GetTopicsPackInfo then decodes the body as UTF-8 JSON into TopicsPackMetadata.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.OfflineContent;
using Nornetix.Core.Data.OfflineContent;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.ApplicationInfo;
using Newtonsoft.Json;

namespace Nornetix.Core.HttpServices.Services.OfflineContent
{
    public class OfflineContentHttpService : Nornetix.Core.BusinessLogic.OfflineContent.OfflineContentHttpService.IOfflineContentHttpService
    {
        private readonly HttpClient client;
        private readonly string apiVersion;

        public OfflineContentHttpService(IAuthenticator authenticator, IAppInfoService appInfoService)
        {
            client = CreateHttpClient(authenticator, appInfoService);
            apiVersion = AppConfig.ApiVersion;
        }

        public async Task<TopicsPackMetadata> GetTopicsPackInfo(Tenant tenant, CancellationToken ct)
        {
            var response = await client
                .GetAsync(new Uri(tenant.Url("api/datatoofflineusage/topicspackinfo")), ct)
                .ConfigureAwait(false);
            // The status checked here is the one left after the handler's possible retry. Any
            // non-success status throws HttpRequestException, so callers get an exception rather
            // than a null result.
            response.EnsureSuccessStatusCode();

            // The body is read as raw bytes and decoded as UTF-8 explicitly, whatever charset the
            // response headers declare.
            var value = await response.Content.ReadAsByteArrayAsync();
            return JsonConvert.DeserializeObject<TopicsPackMetadata>(Encoding.UTF8.GetString(value));
        }

        /// <summary>
        /// The handler order matters: the authenticating handler must sit outside HttpClientHandler
        /// so it can set the Authorization header before the request goes out and can inspect the
        /// response status.
        /// </summary>
        private static HttpClient CreateHttpClient(IAuthenticator authenticator, IAppInfoService appInfoService)
        {
            var authenticatingDelegateHandler = new AuthenticationDelegatingHandler(authenticator)
            {
                InnerHandler = new HttpClientHandler(),
            };

            var httpClient = new HttpClient(authenticatingDelegateHandler)
            {
                BaseAddress = new Uri(AppConfig.BaseUrl),
                Timeout = TimeSpan.FromHours(12)
            };
            var userAgent = GetUserAgent(appInfoService.GetInfo());
            // When GetUserAgent returns null, no User-Agent header is added at all.
            if (userAgent != null)
                httpClient.DefaultRequestHeaders.Add("User-Agent", userAgent);

            return httpClient;
        }

        /// <summary>
        /// Builds the header value from device type and version. For example, DeviceType "ios" and
        /// Version "3.2" give "bullets-ios/3.2". A null DeviceType yields null, whatever the
        /// version is.
        /// </summary>
        private static string GetUserAgent(AppInfo appInfo)
        {
            if (appInfo.DeviceType == null)
            {
                return null;
            }

            return $"bullets-{appInfo.DeviceType}/{appInfo.Version}";
        }

        /// <summary>
        /// Pipeline stage that supplies bearer tokens and makes at most one retry per request.
        /// </summary>
        private class AuthenticationDelegatingHandler : DelegatingHandler
        {
            private readonly IAuthenticator authenticator;

            public AuthenticationDelegatingHandler(IAuthenticator authenticator)
            {
                this.authenticator = authenticator;
            }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // A token is requested from the authenticator for every request; this handler
                // caches nothing.
                var token = await authenticator.GetToken();
                request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);

                var result = await base.SendAsync(request, cancellationToken);

                // Only 401 and 403 trigger the refresh, and the retry happens once. The second
                // response is returned whatever its status, so a refreshed token that is still
                // rejected reaches EnsureSuccessStatusCode as a failure.
                if (result.StatusCode == HttpStatusCode.Unauthorized ||
                    result.StatusCode == HttpStatusCode.Forbidden)
                {
                    token = await authenticator.RefreshToken();
                    request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
                    result = await base.SendAsync(request, cancellationToken);
                }

                return result;
            }
        }
    }
}
