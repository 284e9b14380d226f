// Stand-in of ExoPlayer for this project: com.google.android.exoplayer2.upstream.DefaultHttpDataSource's
// factory, which keeps the user agent media is to be fetched with (the stand-in fetches nothing).
namespace Com.Google.Android.Exoplayer2.Upstream
{
    public sealed class DefaultHttpDataSource : Java.Lang.Object
    {
        public sealed class Factory : Java.Lang.Object
        {
            public string UserAgent { get; private set; }

            public Factory SetUserAgent(string userAgent)
            {
                UserAgent = userAgent;
                return this;
            }
        }
    }
}
