// Stand-in of RestSharp.Portable for this project: makes the HttpClient a RestClient sends through.
using System.Net.Http;

namespace RestSharp.Portable.HttpClientImpl
{
    /// <summary>
    /// Makes a new HttpClient on every call over a plain HttpClientHandler, and sets the client's
    /// timeout only when one is given.
    /// </summary>
    public class DefaultHttpClientFactory : IHttpClientFactory
    {
        public virtual HttpClient CreateClient(IRestClient client, IRestRequest request)
        {
            var httpClient = new HttpClient(CreateMessageHandler(client, request));
            if (client.Timeout != null)
            {
                httpClient.Timeout = client.Timeout.Value;
            }

            return httpClient;
        }

        protected virtual HttpMessageHandler CreateMessageHandler(IRestClient client, IRestRequest request)
            => new HttpClientHandler();
    }
}
