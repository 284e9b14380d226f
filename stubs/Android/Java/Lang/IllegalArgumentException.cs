// Stand-in of Android for this project: java.lang.IllegalArgumentException.
namespace Java.Lang
{
    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException()
        {
        }

        public IllegalArgumentException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Android's binding takes a Throwable cause instead.
        /// </summary>
        public IllegalArgumentException(string message, System.Exception cause)
            : base(message, cause)
        {
        }
    }
}
