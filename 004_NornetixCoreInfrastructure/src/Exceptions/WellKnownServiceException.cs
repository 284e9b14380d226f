/*
 * Service exception that carries an HTTP status code and an optional HttpError. ErrorCode reads
 * the error's code and is null when no error or code was given.
 */
using System.Net;
using Nornetix.Core.Infrastructure.Errors;

namespace Nornetix.Core.Infrastructure.Exceptions
{
    public class WellKnownServiceException : ServiceException
    {
        public HttpStatusCode StatusCode { get; }
        public HttpError Error { get; }

        public string ErrorCode => Error?.Code;

        public WellKnownServiceException(HttpStatusCode statusCode)
        {
            StatusCode = statusCode;
        }

        public WellKnownServiceException(HttpStatusCode statusCode, HttpError error)
            : this(statusCode)
        {
            Error = error;
        }

        /// <summary>
        /// Puts the status name in front of the base text, for example "NotFound. " followed by the
        /// usual exception details.
        /// </summary>
        public override string ToString()
        {
            return $"{StatusCode}. {base.ToString()}";
        }
    }
}
