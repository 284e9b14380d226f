// Stand-in of ExoPlayer for this project: com.google.android.exoplayer2.MediaItem, what to play (its URI).
namespace Com.Google.Android.Exoplayer2
{
    public sealed class MediaItem : Java.Lang.Object
    {
        MediaItem()
        {
        }

        public string Uri { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            readonly MediaItem item = new MediaItem();

            public Builder SetUri(string uri)
            {
                item.Uri = uri;
                return this;
            }

            public MediaItem Build() => item;
        }
    }
}
