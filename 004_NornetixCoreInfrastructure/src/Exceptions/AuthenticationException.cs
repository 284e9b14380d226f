/*
 * Marks an authentication failure as a ServiceException. Every constructor passes straight to the
 * base, so a null message becomes empty and the inner-only form gets an empty message.
 */
using System;

namespace Nornetix.Core.Infrastructure.Exceptions
{
    public class AuthenticationException : ServiceException
    {
        public AuthenticationException()
            : base()
        { }

        public AuthenticationException(string message)
            : base(message)
        { }

        public AuthenticationException(System.Exception inner)
            : base(inner)
        { }

        public AuthenticationException(string message, System.Exception inner)
            : base(message, inner)
        { }
    }
}
