/*
 * Narrower AuthenticationException for credential failures, so handlers that catch
 * AuthenticationException or ServiceException also catch it. All four constructors forward
 * unchanged and keep the base's null-to-empty message handling.
 */
using System;

namespace Nornetix.Core.Infrastructure.Exceptions
{
    public class InvalidCredentialException : AuthenticationException
    {
        public InvalidCredentialException()
            : base()
        { }

        public InvalidCredentialException(string message)
            : base(message)
        { }

        public InvalidCredentialException(System.Exception inner)
            : base(inner)
        { }

        public InvalidCredentialException(string message, System.Exception inner)
            : base(message, inner)
        { }
    }
}
