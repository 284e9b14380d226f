/*
 * ServiceException for a canceled request. There is no parameterless constructor, so a message or
 * inner exception is required, and a null message becomes empty.
 */
using System;

namespace Nornetix.Core.Infrastructure.Exceptions
{
    public class RequestCanceledException : ServiceException
    {
        public RequestCanceledException(string message)
            : base(message)
        { }

        public RequestCanceledException(System.Exception inner)
            : base(inner)
        { }

        public RequestCanceledException(string message, System.Exception inner)
            : base(message, inner)
        { }
    }
}
