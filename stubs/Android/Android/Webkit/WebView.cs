// Stand-in of Android for this project: android.webkit.WebView. There is no browser engine here:
// it keeps the last URL or data it was asked to load and whether it is paused, the JavaScript
// interfaces added to it, the scripts it was asked to evaluate (a javascript: address's too), its
// settings and its client. The page it loads (an http(s) address fetched in the background, or the
// data given) shows its text (a page that is not text, a video, its type and size), and a touch on
// it runs the script the touched element holds (WebPage). As a device's, a page loaded from an
// address tells the client it started, then, on the main thread once fetched, that it finished
// (where it can't be had, its error first).
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        readonly Dictionary<string, Java.Lang.Object> javascriptInterfaces = new();
        WebPage page;

        public WebView(Context context) : base(context)
        {
        }

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected WebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string Url { get; private set; }

        public string LoadedData { get; private set; }

        public bool IsPaused { get; private set; }

        public IReadOnlyDictionary<string, Java.Lang.Object> JavascriptInterfaces => javascriptInterfaces;

        public List<string> EvaluatedScripts { get; } = new();

        public WebSettings Settings { get; } = new WebSettings();

        public WebViewClient WebViewClient { get; private set; }

        // The loaded page's text, one piece a line (none while it loads).
        public IReadOnlyList<string> PageText => page?.Texts ?? Array.Empty<string>();

        // A loaded page that is not text (a video, a picture): its type and size, not its bytes.
        public (string Type, long Size)? PageMedia => page?.Media;

        // A touch on the page's text TEXT: runs the script of the element showing it (its onclick,
        // a javascript: link), with the JavaScript interfaces; false when nothing shown is TEXT.
        public bool Tap(string text) => page?.Tap(text, javascriptInterfaces) == true;

        public virtual void SetWebViewClient(WebViewClient client) => WebViewClient = client;

        public virtual void LoadUrl(string url)
        {
            if (url.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
            {
                EvaluatedScripts.Add(Uri.UnescapeDataString(url["javascript:".Length..]));
                return;
            }

            Url = url;
            LoadedData = null;
            page = null;
            var main = new Handler(Looper.MainLooper);
            main.Post(() => WebViewClient?.OnPageStarted(this, url, null));
            WebPage.LoadAsync(url).ContinueWith(loaded => main.Post(() =>
            {
                if (Url != url || LoadedData != null)
                    return;
                page = loaded.Result;
                if (page == null)
                    WebViewClient?.OnReceivedError(this, new MainFrameRequest(url), new WebResourceError(-1, "net::ERR_FAILED"));
                WebViewClient?.OnPageFinished(this, url);
            }));
        }

        public virtual void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Url = baseUrl;
            LoadedData = data;
            page = WebPage.Of(data);
        }

        public virtual void OnPause() => IsPaused = true;

        public virtual void OnResume() => IsPaused = false;

        public virtual void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => javascriptInterfaces[interfaceName] = obj;

        public virtual void RemoveJavascriptInterface(string interfaceName) => javascriptInterfaces.Remove(interfaceName);

        public virtual void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            EvaluatedScripts.Add(script);
            resultCallback?.OnReceiveValue(null);
        }

        sealed class MainFrameRequest : Java.Lang.Object, IWebResourceRequest
        {
            public MainFrameRequest(string url) => Url = Android.Net.Uri.Parse(url);

            public Android.Net.Uri Url { get; }

            public bool IsForMainFrame => true;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute
    {
    }
}
