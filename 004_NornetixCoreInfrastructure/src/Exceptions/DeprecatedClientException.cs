/*
 * WellKnownServiceException for deprecated clients. The caller chooses the status code, unlike
 * NotFoundException, which fixes it.
 */
using System.Net;
using Nornetix.Core.Infrastructure.Errors;

namespace Nornetix.Core.Infrastructure.Exceptions
{
    public class DeprecatedClientException : WellKnownServiceException
    {
        public DeprecatedClientException(HttpStatusCode statusCode) : base(statusCode) {}

        public DeprecatedClientException(HttpStatusCode statusCode, HttpError error) : base(statusCode, error) { }
    }
}
