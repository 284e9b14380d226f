/*
 * Creates the HttpMessageHandler used beneath clients when a factory is passed to
 * RestClientFactory.
 */
namespace Nornetix.Core.Http.Misc;

public interface IHttpMessageHandlerFactory
{
    System.Net.Http.HttpMessageHandler Create();
}
