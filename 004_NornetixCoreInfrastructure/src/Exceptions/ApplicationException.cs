/*
 * Plain application exception derived from System.Exception. Inside this namespace the short name
 * ApplicationException refers to this class, not System.ApplicationException.
 */
using System;

namespace Nornetix.Core.Infrastructure.Exceptions
{
    public class ApplicationException : System.Exception
    {
        public ApplicationException ()
        {
        }

        public ApplicationException(string message) : base(message)
        {
        }

        public ApplicationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
