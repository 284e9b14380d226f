/*
 * Wraps RestSharp.Portable so callers can run requests against one base URL, either anonymously or
 * with the configured authenticator. Every call builds a fresh RestClient from the base URL, the
 * converter list and the handler factory, adds the current user agent and API version to it, runs
 * the request with a shared response handler, and disposes the client afterwards. Settings are
 * read on each call, so a change to UserAgent, ApiVersion or HandlerFactory affects only later
 * requests.
 */
using System.Collections.Generic;
using System.Net.Http;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using Newtonsoft.Json;
using RestSharp.Portable;
using RestSharp.Portable.Authenticators;

namespace Nornetix.Core.Http.Misc
{
    public class Client : IClient
    {
        private readonly string _baseUrl;
        /// <summary>
        /// Public and mutable, and this same list instance is handed to every RestClient created,
        /// so a converter added here is used by later requests.
        /// </summary>
        public List<JsonConverter> Converters { get; } = new List<JsonConverter>
        {
            new ContentIdCoverter()
        };

        /// <summary>
        /// A single handler instance with no fields, reused by all requests; on a non-success
        /// response it throws according to the status code.
        /// </summary>
        private readonly ResourceResponseHandler _handler = new ResourceResponseHandler();
        
        public Client(
            string baseUrl)
        {
            _baseUrl = baseUrl;
        }

        public string UserAgent { get; set; }
        public IAuthenticator Authenticator { get; set; }

        public string ApiVersion { get; set; }
        public IHttpMessageHandlerFactory HandlerFactory { get; set; }

        public Task<IRestResponse> ExecuteRequest(
            IRestRequest request,
            CancellationToken ct)
        {
            return Execute(request, ct, null);
        }

        public Task<IRestResponse<T>> ExecuteRequest<T>(IRestRequest request, CancellationToken ct)
        {
            return Execute<T>(request, ct, null);
        }

        public Task<IRestResponse> ExecuteRequestToProtectedUrl(
            IRestRequest request,
            CancellationToken ct)
        {
            // Checked before any RestClient is built, so a protected call without an authenticator
            // fails at once and sends nothing.
            if (Authenticator == null)
            {
                throw new Infrastructure.Exceptions.AuthenticationException();
            }
            return Execute(request, ct, new RestSharpAuthenticator(Authenticator));
        }

        public Task<IRestResponse<T>> ExecuteRequestToProtectedUrl<T>(IRestRequest request, CancellationToken ct)
        {
            if (Authenticator == null)
            {
                throw new Infrastructure.Exceptions.AuthenticationException();
            }
            return Execute<T>(request, ct, new RestSharpAuthenticator(Authenticator));
        }

        private async Task<IRestResponse> Execute(
            IRestRequest request,
            CancellationToken ct,
            RestSharp.Portable.Authenticators.IAuthenticator authenticator)
        {
            using var client = CreateRestClient();
            // Set explicitly on every new client; the unprotected overloads pass null here.
            client.Authenticator = authenticator;
            return await client
                .RunRequest(request, _handler, ct)
                .ConfigureAwait(false);
        }

        private async Task<IRestResponse<T>> Execute<T>(
            IRestRequest request,
            CancellationToken ct,
            RestSharp.Portable.Authenticators.IAuthenticator authenticator)
        {
            using var client = CreateRestClient();
            client.Authenticator = authenticator;
            return await client
                .RunRequest<T>(request, _handler, ct)
                .ConfigureAwait(false);
        }

        private RestClient CreateRestClient()
        {
            var client = RestClientFactory.CreateRestClient(_baseUrl, Converters, HandlerFactory);

            // A null or empty value leaves the header out rather than sending a blank one.
            if (!string.IsNullOrEmpty(UserAgent))
            {
                client.AddDefaultParameter(
                    "User-Agent",
                    UserAgent,
                    ParameterType.HttpHeader);
            }

            // For example, ApiVersion "2.0" adds api-version=2.0 to the query string of every
            // request this client sends.
            if (!string.IsNullOrEmpty(ApiVersion))
            {
                client.AddDefaultParameter(
                    "api-version",
                    ApiVersion,
                    ParameterType.QueryString);
            }

            return client;
        }
    }
}
