/*
 * Makes every HttpClient that RestSharp builds use a message handler from the injected factory,
 * ignoring the client and request arguments; the factory must be non-null by the time the first
 * handler is requested.
 */
using System.Net.Http;
using RestSharp.Portable;
using RestSharp.Portable.HttpClientImpl;

namespace Nornetix.Core.Http.Misc
{
    class HttpClientFactory : DefaultHttpClientFactory
    {
        private readonly IHttpMessageHandlerFactory handlerFactory;

        public HttpClientFactory(
            IHttpMessageHandlerFactory handlerFactory)
        {
            this.handlerFactory = handlerFactory;
        }

        protected override HttpMessageHandler CreateMessageHandler(IRestClient client, IRestRequest request)
        {
            return handlerFactory.Create();
        }
    }
}
