// Stand-in of Android for this project: android.webkit.WebViewClient, WebResourceRequest and
// WebResourceError. The WebView calls its client as a page it loads starts, fails and finishes.
using Android.Graphics;

namespace Android.Webkit
{
    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
        }
    }

    public interface IWebResourceRequest : Android.Runtime.IJavaObject
    {
        Android.Net.Uri Url { get; }

        bool IsForMainFrame { get; }
    }

    public class WebResourceError : Java.Lang.Object
    {
        public WebResourceError(int errorCode, string description)
        {
            ErrorCode = errorCode;
            Description = description;
        }

        public int ErrorCode { get; }

        public string Description { get; }
    }
}
