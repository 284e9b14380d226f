/*
 * Builds RestClients that return responses with non-success HTTP statuses instead of throwing and
 * give up after 60 seconds. They send application/json bodies through
 * ResponseValidatingJsonDeserializer with the supplied converters.
 */
namespace Nornetix.Core.Http.Misc
{
    using Newtonsoft.Json;
    using RestSharp.Portable;

    internal static class RestClientFactory
	{
		public static RestClient CreateRestClient(
			string baseUrl, IEnumerable<JsonConverter> converters = null, IHttpMessageHandlerFactory handlerFactory = null)
		{
			var client = new RestClient(baseUrl) { IgnoreResponseStatusCode = true, Timeout = TimeSpan.FromSeconds(60) };
		    // Without a factory, the client keeps its default HTTP client creation.
		    if (handlerFactory != null)
		        client.HttpClientFactory = new HttpClientFactory(handlerFactory);

		    client.AddHandler("application/json", new ResponseValidatingJsonDeserializer(converters));
			return client;
		}
	}
}
