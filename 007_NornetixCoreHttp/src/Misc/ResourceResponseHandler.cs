/*
 * Turns any non-success response from a resource call into a typed exception, checked in a fixed
 * order: 401 first, then 404, then an error code marking the client as deprecated, and finally a
 * catch-all carrying the status and the parsed error.
 */
using System.Net;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Errors;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Misc
{
    class ResourceResponseHandler : IHttpResponseHandler
    {
        public virtual void HandleResponse(IRestResponse response)
        {
            if (response.IsSuccess)
            {
                return;
            }

            HttpStatusCode statusCode = response.StatusCode;
            HttpError error = response.GetContent<HttpError>();

            if (statusCode == HttpStatusCode.Unauthorized)
            {
                throw new AuthenticationException();
            }

            if (statusCode == HttpStatusCode.NotFound)
            {
                throw new NotFoundException(error);
            }

            // Reached only for statuses other than 401 and 404, so a 401 carrying this code still
            // throws AuthenticationException.
            if (error?.Code == "DEPRECATED_CLIENT")
            {
                throw new DeprecatedClientException(statusCode, error);
            }

            throw new WellKnownServiceException(statusCode, error);
        }
    }
}
