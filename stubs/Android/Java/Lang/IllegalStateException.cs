// Stand-in of Android for this project: java.lang.IllegalStateException.
namespace Java.Lang
{
    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException()
        {
        }

        public IllegalStateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Android's binding takes a Throwable cause instead.
        /// </summary>
        public IllegalStateException(string message, System.Exception cause)
            : base(message, cause)
        {
        }
    }
}
