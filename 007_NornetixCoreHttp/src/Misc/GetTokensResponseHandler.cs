/*
 * Maps the response of a token request to exceptions: success passes, a 400 Bad Request is read as
 * an auth error and reported as invalid credentials with its description, and any other failure
 * becomes a generic service exception.
 */
using System.Net;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Errors;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Misc
{
    class GetTokensResponseHandler : IHttpResponseHandler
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

            throw new InvalidCredentialException(error?.error_description);
        }
    }
}
