// Stand-in of Android for this project: android.view.InflateException, a layout that cannot be built.
namespace Android.Views
{
    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message)
            : base(message)
        {
        }

        public InflateException(string message, System.Exception cause)
            : base(message, cause)
        {
        }
    }
}
