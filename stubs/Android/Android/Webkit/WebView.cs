// Stand-in of Android for this project: android.webkit.WebView. There is no browser engine here:
// it keeps the last URL or data it was asked to load and whether it is paused.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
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

        public bool IsPaused { get; private set; }

        public virtual void LoadUrl(string url) => Url = url;

        public virtual void OnPause() => IsPaused = true;

        public virtual void OnResume() => IsPaused = false;
    }
}
