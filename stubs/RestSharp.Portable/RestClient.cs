// Stand-in of RestSharp.Portable for this project: the client that builds, signs and sends requests over HttpClient.
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using RestSharp.Portable.Authenticators;
using RestSharp.Portable.Deserializers;
using RestSharp.Portable.HttpClientImpl;

namespace RestSharp.Portable
{
    /// <summary>
    /// Send runs the authenticator, builds the message with BuildMessage, gets a new HttpClient
    /// from HttpClientFactory and reads the whole body into a RestResponse. Execute sends once more
    /// after a round-trip authenticator has handled one of its listed statuses. It then throws
    /// HttpRequestException on a status outside 2xx unless IgnoreResponseStatusCode is set.
    /// Execute&lt;T&gt; picks the deserializer by the response's media type and falls back to JSON.
    /// BuildMessage merges default and request parameters: URL segments are escaped into the
    /// resource, and a relative resource is joined to BaseUrl. Query and leftover GET-style
    /// parameters go to the query string, and a later header replaces an earlier one. The body is
    /// multipart when there are files, otherwise the unnamed RequestBody as JSON, otherwise a
    /// URL-encoded form for POST, PUT or PATCH.
    /// </summary>
    public interface IHttpClientFactory
    {
        HttpClient CreateClient(IRestClient client, IRestRequest request);
    }

    public interface IRestClient
    {
        TimeSpan? Timeout { get; }

        Task<IRestResponse> Execute(IRestRequest request, CancellationToken ct);

        Task<IRestResponse<T>> Execute<T>(IRestRequest request, CancellationToken ct);
    }

    public class RestClient : IRestClient, IDisposable
    {
        private readonly List<Parameter> _defaultParameters = new List<Parameter>();
        private readonly Dictionary<string, IDeserializer> _handlers = new Dictionary<string, IDeserializer>
        {
            ["application/json"] = new JsonDeserializer(),
        };

        public RestClient(string baseUrl)
        {
            BaseUrl = baseUrl;
        }

        public string BaseUrl { get; set; }

        public IAuthenticator Authenticator { get; set; }

        /// <summary>When false, a response with an error status throws HttpRequestException.</summary>
        public bool IgnoreResponseStatusCode { get; set; }

        public TimeSpan? Timeout { get; set; }

        public IHttpClientFactory HttpClientFactory { get; set; } = new DefaultHttpClientFactory();

        public RestClient AddDefaultParameter(string name, object value, ParameterType type)
        {
            _defaultParameters.Add(new Parameter { Name = name, Value = value, Type = type });
            return this;
        }

        /// <summary>Bodies of this media type are read by the deserializer; JSON is the fallback.</summary>
        public RestClient AddHandler(string contentType, IDeserializer deserializer)
        {
            _handlers[contentType] = deserializer;
            return this;
        }

        public async Task<IRestResponse> Execute(IRestRequest request, CancellationToken ct)
        {
            var response = await Send(request, ct).ConfigureAwait(false);
            if (Authenticator is IAsyncRoundTripAuthenticator roundTrip && roundTrip.StatusCodes.Contains(response.StatusCode))
            {
                await roundTrip.AuthenticationFailed(this, request, response).ConfigureAwait(false);
                response = await Send(request, ct).ConfigureAwait(false);
            }

            if (!IgnoreResponseStatusCode && !response.IsSuccess)
            {
                throw new HttpRequestException($"{(int)response.StatusCode} {response.StatusCode}", null, response.StatusCode);
            }

            return response;
        }

        public async Task<IRestResponse<T>> Execute<T>(IRestRequest request, CancellationToken ct)
        {
            var response = (RestResponse)await Execute(request, ct).ConfigureAwait(false);
            if (response.ContentType == null || !_handlers.TryGetValue(response.ContentType, out var deserializer))
            {
                deserializer = _handlers["application/json"];
            }

            return new RestResponse<T>(response, deserializer.Deserialize<T>(response));
        }

        public void Dispose()
        {
        }

        private async Task<RestResponse> Send(IRestRequest request, CancellationToken ct)
        {
            if (Authenticator != null)
            {
                await Authenticator.Authenticate(this, request).ConfigureAwait(false);
            }

            using var message = BuildMessage(request);
            using var httpClient = HttpClientFactory.CreateClient(this, request);
            using var result = await httpClient.SendAsync(message, ct).ConfigureAwait(false);
            var bytes = await result.Content.ReadAsByteArrayAsync(ct).ConfigureAwait(false);
            return new RestResponse(result.StatusCode, bytes, result.Headers, result.Content.Headers.ContentType?.MediaType);
        }

        private HttpRequestMessage BuildMessage(IRestRequest request)
        {
            var parameters = _defaultParameters.Concat(request.Parameters).ToList();
            var body = parameters.FirstOrDefault(p => p.Type == ParameterType.RequestBody && p.Name == null);
            var files = parameters.Where(p => p.FileName != null).ToList();
            var method = request.Method ?? HttpMethod.Get;
            var canPost = method == HttpMethod.Post || method == HttpMethod.Put || method == HttpMethod.Patch;
            var form = parameters.Where(p => p.FileName == null
                && ((p.Type == ParameterType.GetOrPost && canPost && body == null)
                    || (p.Type == ParameterType.RequestBody && p.Name != null))).ToList();
            var query = parameters.Where(p => p.Type == ParameterType.QueryString
                || (p.Type == ParameterType.GetOrPost && p.FileName == null && !form.Contains(p))).ToList();

            var url = request.Resource ?? string.Empty;
            foreach (var segment in parameters.Where(p => p.Type == ParameterType.UrlSegment))
            {
                url = url.Replace("{" + segment.Name + "}", Uri.EscapeDataString(Format(segment.Value)));
            }

            if (!Uri.TryCreate(url, UriKind.Absolute, out var absolute) || !absolute.Scheme.StartsWith("http"))
            {
                url = BaseUrl.TrimEnd('/') + "/" + url.TrimStart('/');
            }

            if (query.Count > 0)
            {
                url += (url.Contains('?') ? "&" : "?") + string.Join("&", query.Select(p =>
                    Uri.EscapeDataString(p.Name) + "=" + Uri.EscapeDataString(Format(p.Value))));
            }

            var message = new HttpRequestMessage(method, url);
            foreach (var mediaType in _handlers.Keys)
            {
                message.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(mediaType));
            }

            // A later header of the same name replaces an earlier one, so a request's own value
            // wins over the client's default and a fresh token over a stale one.
            foreach (var header in parameters.Where(p => p.Type == ParameterType.HttpHeader))
            {
                message.Headers.Remove(header.Name);
                message.Headers.TryAddWithoutValidation(header.Name, Format(header.Value));
            }

            if (files.Count > 0)
            {
                var multipart = new MultipartFormDataContent();
                foreach (var field in form)
                {
                    multipart.Add(new StringContent(Format(field.Value)), field.Name);
                }

                foreach (var file in files)
                {
                    multipart.Add(new ByteArrayContent((byte[])file.Value), file.Name, file.FileName);
                }

                message.Content = multipart;
            }
            else if (body != null)
            {
                var content = new ByteArrayContent(body.Value as byte[]
                    ?? System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body.Value)));
                content.Headers.ContentType = body.ContentType ?? new MediaTypeHeaderValue("application/json");
                message.Content = content;
            }
            else if (form.Count > 0)
            {
                message.Content = new FormUrlEncodedContent(form.Select(p =>
                    new KeyValuePair<string, string>(p.Name, Format(p.Value))));
            }

            return message;
        }

        private static string Format(object value)
            => Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
    }
}
