/*
 * ServiceException for a response that timed out. As with RequestCanceledException, a message or
 * inner exception is required, and a null message becomes empty.
 */
using System;

namespace Nornetix.Core.Infrastructure.Exceptions
{
    public class ResponseTimeoutException : ServiceException
    {
        public ResponseTimeoutException(string message)
            : base(message)
        { }

        public ResponseTimeoutException(System.Exception inner)
            : base(inner)
        { }

        public ResponseTimeoutException(string message, System.Exception inner)
            : base(message, inner)
        { }
    }
}
