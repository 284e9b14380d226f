/*
 * Adapts IAuthenticator to RestSharp.Portable's asynchronous authenticator hooks. Each outgoing
 * request gets a bearer token from the engine. A response with a status listed in StatusCodes
 * makes the client call AuthenticationFailed, which asks the engine for a refreshed token.
 */
namespace Nornetix.Core.Http.Misc
{
    using System.Net;
    using RestSharp.Portable;
    using RestSharp.Portable.Authenticators;

    internal class RestSharpAuthenticator : AsyncAuthenticator, IAsyncRoundTripAuthenticator
    {
        private readonly Http.IAuthenticator _engine;
        
        public RestSharpAuthenticator(Http.IAuthenticator engine)
        {
            _engine = engine;
            // Only 401 Unauthorized triggers the refresh hook; other statuses do not.
            StatusCodes = new[] { HttpStatusCode.Unauthorized };
        }

        #region IAuthenticator

        public IEnumerable<HttpStatusCode> StatusCodes { get; }

        public override async Task Authenticate(IRestClient client, IRestRequest request)
        {
            string access_token = await _engine.GetToken().ConfigureAwait(false);
            request.AddAuthToken(access_token);
        }

        /// <summary>
        /// The response is not inspected; the refresh is delegated entirely to the engine.
        /// </summary>
        public Task AuthenticationFailed(IRestClient client, IRestRequest request, IRestResponse response)
            => _engine.RefreshToken();

        #endregion
    }
}
