// Stand-in of Android for this project: android.webkit.ValueCallback.
namespace Android.Webkit
{
    public interface IValueCallback : Android.Runtime.IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }
}
