/*
 * Base of the service exceptions. Every constructor that takes a message replaces null with an
 * empty string, and the inner-only form also passes an empty message.
 */
namespace Nornetix.Core.Infrastructure.Exceptions
{
    public class ServiceException : System.Exception
    {
        public ServiceException()
            : base()
        { }

        public ServiceException(string message)
            : base(message ?? string.Empty)
        { }

        public ServiceException(System.Exception inner)
            : base(string.Empty, inner)
        { }

        public ServiceException(string message, System.Exception inner)
            : base(message ?? string.Empty, inner)
        { }
    }
}
