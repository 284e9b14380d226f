// Stand-in of RestSharp.Portable for this project: authenticators the client runs around each request.
using System.Net;

namespace RestSharp.Portable.Authenticators
{
    /// <summary>Signs the request before every send.</summary>
    public interface IAuthenticator
    {
        Task Authenticate(IRestClient client, IRestRequest request);
    }

    public abstract class AsyncAuthenticator : IAuthenticator
    {
        public abstract Task Authenticate(IRestClient client, IRestRequest request);
    }

    /// <summary>
    /// When a response comes back with one of StatusCodes, the client calls AuthenticationFailed
    /// and sends the request once more, signed anew.
    /// </summary>
    public interface IAsyncRoundTripAuthenticator
    {
        IEnumerable<HttpStatusCode> StatusCodes { get; }

        Task AuthenticationFailed(IRestClient client, IRestRequest request, IRestResponse response);
    }
}
