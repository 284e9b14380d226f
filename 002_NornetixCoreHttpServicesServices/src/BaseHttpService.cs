/*
 * Base for the HTTP service classes. It holds one injected IClient and gives derived services
 * protected helpers that pass a RestSharp request to that client, through either its protected-URL
 * call or its plain call, with a typed or untyped response. Each overload without a
 * CancellationToken delegates to the matching overload with one and passes CancellationToken.None.
 * Derived services build a request, call one of these helpers, then read Data or StatusCode from
 * the response.
 */
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using Newtonsoft.Json;
using RestSharp.Portable;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.HttpServices.Services
{
    public abstract class BaseHttpService
    {
        /// <summary>
        /// Set once in the constructor and used for every request the derived service sends.
        /// </summary>
        readonly IClient _client;

        protected BaseHttpService(IClient client) => _client = client;

        protected async Task<IRestResponse> ExecuteRequestToProtectedUrl(IRestRequest request)
        {
            // CancellationToken.None means the caller cannot cancel this request.
            return await ExecuteRequestToProtectedUrl(request, CancellationToken.None);
        }
        protected Task<IRestResponse> ExecuteRequestToProtectedUrl(IRestRequest request, CancellationToken ct)
        {
            // Hands back the client's task as is instead of awaiting it here.
            return _client.ExecuteRequestToProtectedUrl(request, ct);
        }

        protected async Task<IRestResponse<T>> ExecuteRequestToProtectedUrl<T>(IRestRequest request)
        {
            return await ExecuteRequestToProtectedUrl<T>(request, CancellationToken.None);
        }
        protected async Task<IRestResponse<T>> ExecuteRequestToProtectedUrl<T>(IRestRequest request, CancellationToken ct)
        {
            return await _client.ExecuteRequestToProtectedUrl<T>(request, ct);
        }

        protected async Task<IRestResponse> ExecuteRequest(IRestRequest request, Action<JsonSerializer> configureSerializer = null)
        {
            return await ExecuteRequest(request, CancellationToken.None);
        }
        protected async Task<IRestResponse> ExecuteRequest(IRestRequest request, CancellationToken ct)
        {
            // Goes through the client's ExecuteRequest rather than ExecuteRequestToProtectedUrl.
            return await _client.ExecuteRequest(request, ct);
        }

        protected async Task<IRestResponse<T>> ExecuteRequest<T>(IRestRequest request)
        {
            return await ExecuteRequest<T>(request, CancellationToken.None);
        }
        protected async Task<IRestResponse<T>> ExecuteRequest<T>(IRestRequest request, CancellationToken ct)
        {
            return await _client.ExecuteRequest<T>(request, ct);
        }
    }
}
