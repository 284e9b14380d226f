// Stand-in of Android for this project: android.webkit.WebSettings. It keeps what is set on it.
namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }
}
