// Stand-in of Android for this project: java.lang.Exception.
namespace Java.Lang
{
    /// <summary>
    /// Unlike Android's binding, its cause may be any System.Exception.
    /// </summary>
    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message)
            : base(message)
        {
        }

        public Exception(string message, System.Exception cause)
            : base(message, cause)
        {
        }
    }
}
