/*
 * WellKnownServiceException whose status is always HttpStatusCode.NotFound, with or without an
 * HttpError body.
 */
using System.Net;
using Nornetix.Core.Infrastructure.Errors;

namespace Nornetix.Core.Infrastructure.Exceptions
{
    public class NotFoundException : WellKnownServiceException
    {
        public NotFoundException() : base(HttpStatusCode.NotFound) { }

        public NotFoundException(HttpError error) : base(HttpStatusCode.NotFound, error) { }
    }
}
