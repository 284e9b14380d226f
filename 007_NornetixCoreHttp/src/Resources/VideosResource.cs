/*
 * Video listing and playback-event logging over IClient's protected path. The list methods take a
 * caller-built URL and add paging options, and one also adds a breakdown filter. The event method
 * posts a caller-supplied JSON string unchanged as the body.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
    public class VideosResource
    {
        /// <summary>
        /// UTF-8 without a byte order mark, shared by all instances, so the encoded body starts
        /// directly with the JSON text, and its WebName supplies the charset value.
        /// </summary>
        private static readonly UTF8Encoding UTF8 = new UTF8Encoding(false);
        readonly IClient client;

        public VideosResource(
            IClient client)
        {
            this.client = client;
        }

        public async Task<TakeResult<VideoBrief>> List(
            string url,
            TakeOptions options,
            CancellationToken ct)
        {
            IRestRequest request = new RestRequest(url, HttpMethod.Get);

            request.AddTakeOptions(options);

            var response = await client
                .ExecuteRequestToProtectedUrl<TakeResult<VideoBrief>>(request, ct)
                .ConfigureAwait(false);

            return response.Data;
        }

        public async Task<TakeResult<VideoBrief>> List(
            string url,
            ContentBreakdownFilter filter,
            TakeOptions options,
            CancellationToken ct)
        {
            IRestRequest request = new RestRequest(url, HttpMethod.Get);

            // The breakdown filter parameters are added first, then the take options, both on the
            // same request.
            request.AddBreakdownFilter(filter)
                   .AddTakeOptions(options);

            var response = await client
                .ExecuteRequestToProtectedUrl<TakeResult<VideoBrief>>(request, ct)
                .ConfigureAwait(false);

            return response.Data;
        }

        public async Task LogVideoPlaybackEvent(
            string tenant,
            string payload,
            CancellationToken ct)
        {
            // The payload is not parsed or re-serialized: its UTF-8 bytes are the raw body,
            // labelled application/json; charset=utf-8, so it must already be valid JSON text.
            IRestRequest request = new RestRequest(
                "{tenant}/api/videos/events",
                HttpMethod.Post)
                .AddParameter(new Parameter
                {
                    Type = ParameterType.RequestBody,
                    ContentType = new MediaTypeHeaderValue("application/json") { CharSet = UTF8.WebName },
                    Value = UTF8.GetBytes(payload)
                });

            request.AddUrlSegment(nameof(tenant), tenant);

            await client
                .ExecuteRequestToProtectedUrl(request, ct)
                .ConfigureAwait(false);
        }
    }
}
