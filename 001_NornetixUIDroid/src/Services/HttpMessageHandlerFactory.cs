/*
 * Gives each caller its own new HttpClientHandler with default settings.
 */
using System.Net.Http;
using Nornetix.Core.Http.Misc;

namespace Nornetix.UI.Droid.Services
{
    public class HttpMessageHandlerFactory : IHttpMessageHandlerFactory
    {
        public HttpMessageHandler Create() => new HttpClientHandler();
    }
}
