// Stand-in of Android for this project: java.lang.Throwable, the base of Java's exceptions.
namespace Java.Lang
{
    public class Throwable : System.Exception, Android.Runtime.IJavaObject
    {
        public Throwable()
        {
        }

        public Throwable(string message)
            : base(message)
        {
        }

        public Throwable(string message, System.Exception cause)
            : base(message, cause)
        {
        }

        public IntPtr Handle => IntPtr.Zero;

        public void Dispose()
        {
        }
    }
}
