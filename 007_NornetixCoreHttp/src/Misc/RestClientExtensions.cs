/*
 * Executes RestSharp requests, turns transport failures into ServiceException types, and then lets
 * an optional response handler inspect the result. Both RunRequest overloads share
 * BuildServiceException, which classifies a failure by first checking the caller's token and then
 * the exception type.
 */
namespace Nornetix.Core.Http.Misc;

using Infrastructure.Exceptions;
using RestSharp.Portable;

internal static class RestClientExtensions
{
    public static async Task<IRestResponse> RunRequest(
        this IRestClient client, IRestRequest request, IHttpResponseHandler handler, CancellationToken ct)
    {
        IRestResponse response;
        try
        {
            response = await client.Execute(request, ct).ConfigureAwait(false);
        }
        catch (ServiceException)
        {
            // ServiceException and its subtypes pass through unchanged instead of being rewrapped
            // by the general catch below.
            throw;
        }
        catch (Exception e)
        {
            throw BuildServiceException(e, ct);
        }
        
        // A null handler is allowed and simply skipped.
        handler?.HandleResponse(response);
        return response;
    }
    
    public static async Task<IRestResponse<T>> RunRequest<T>(
        this IRestClient client, IRestRequest request, IHttpResponseHandler handler, CancellationToken ct = default)
    {
        IRestResponse<T> response;
        try
        {
            response = await client.Execute<T>(request, ct).ConfigureAwait(false);
        }
        catch (ServiceException)
        {
            throw;
        }
        catch (Exception e)
        {
            throw BuildServiceException(e, ct);
        }
        
        handler?.HandleResponse(response);
        // Checked after the handler, so an error the handler throws wins over this one; a response
        // with no deserialized body becomes a ServiceException.
        if (response.Data == null)
            throw new ServiceException("Incomplete response received: request may has been aborted or underlying connection was closed unexpectedly.");
        
        return response;
    }

    private static ServiceException BuildServiceException(Exception e, CancellationToken ct)
    {
        // A cancelled caller token means the caller aborted, giving RequestCanceledException; an
        // OperationCanceledException without caller cancellation is reported as
        // ResponseTimeoutException.
        if (ct.IsCancellationRequested)
            return new RequestCanceledException(e);
        
        if (e is OperationCanceledException)
            return new ResponseTimeoutException(e);
        
        return new ServiceException(e);
    }
}
