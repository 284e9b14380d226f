/*
 * Maps the response of a token refresh: success passes, a 400 Bad Request is parsed as an auth
 * error and thrown as an authentication exception carrying its description, and every other
 * failure throws a service exception.
 */
using System.Net;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Errors;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Misc
{
    class RefreshTokensResponseHandler : IHttpResponseHandler
    {
        public void HandleResponse(IRestResponse response)
        {
            if (response.IsSuccess)
            {
                return;
            }

            if (response.StatusCode != HttpStatusCode.BadRequest)
            {
                throw new ServiceException();
            }

            HttpAuthError error = response.GetContent<HttpAuthError>();

            throw new AuthenticationException(error?.error_description);
        }
    }
}
