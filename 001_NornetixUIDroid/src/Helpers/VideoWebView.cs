using Android.Webkit;
using Nornetix.Core.Data.Videos;

namespace Nornetix.UI.Droid.Helpers
{
    /// <summary>
    /// Plays a video's embedded player in a web view, paused and resumed with its screen.
    /// </summary>
    public class VideoWebView
    {
        private readonly WebView webView;
        private readonly bool autoPlay;

        public VideoWebView(WebView webView, bool autoPlay)
        {
            this.webView = webView;
            this.autoPlay = autoPlay;
        }

        /// <summary>
        /// A video without an embedded url falls back to its link; with neither nothing loads.
        /// </summary>
        public void LoadVideo(VideoContent video)
        {
            var url = video?.EmbeddedUrl ?? video?.Link;
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            if (autoPlay)
            {
                url += (url.Contains('?') ? "&" : "?") + "autoplay=1";
            }

            webView.LoadUrl(url);
        }

        public void OnPause() => webView.OnPause();

        public void OnResume() => webView.OnResume();
    }
}
