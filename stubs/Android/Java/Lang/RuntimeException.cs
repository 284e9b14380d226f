// Stand-in of Android for this project: java.lang.RuntimeException.
namespace Java.Lang
{
    public class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        public RuntimeException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Android's binding takes a Throwable cause.
        /// </summary>
        public RuntimeException(string message, System.Exception cause)
            : base(message, cause)
        {
        }
    }
}
