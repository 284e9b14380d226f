/*
 * Contract for running RestSharp.Portable requests asynchronously, each in an untyped and a typed
 * form, and each in a plain and a protected-URL form.
 */
using RestSharp.Portable;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.HttpServices.Tools
{
    public interface IClient
    {
        Task<IRestResponse> ExecuteRequest(IRestRequest request, CancellationToken ct);
        /// <summary>
        /// In RestSharp, the generic variant returns an IRestResponse&lt;T&gt;, whose Data holds
        /// the response body deserialized to T.
        /// </summary>
        Task<IRestResponse<T>> ExecuteRequest<T>(IRestRequest request, CancellationToken ct);
        Task<IRestResponse> ExecuteRequestToProtectedUrl(IRestRequest request, CancellationToken ct);
        Task<IRestResponse<T>> ExecuteRequestToProtectedUrl<T>(IRestRequest request, CancellationToken ct);
    }
}
