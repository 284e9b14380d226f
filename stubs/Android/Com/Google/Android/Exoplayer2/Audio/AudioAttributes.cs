// Stand-in of ExoPlayer for this project: com.google.android.exoplayer2.audio.AudioAttributes, what
// a player's sound is for (usage, content type).
namespace Com.Google.Android.Exoplayer2.Audio
{
    public sealed class AudioAttributes : Java.Lang.Object
    {
        AudioAttributes()
        {
        }

        public int Usage { get; private set; }

        public int ContentType { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            readonly AudioAttributes attributes = new AudioAttributes();

            public Builder SetUsage(int usage)
            {
                attributes.Usage = usage;
                return this;
            }

            public Builder SetContentType(int contentType)
            {
                attributes.ContentType = contentType;
                return this;
            }

            /// <summary>
            /// Returns the same object on every call, so later setter calls change it, where
            /// ExoPlayer builds a new one.
            /// </summary>
            public AudioAttributes Build() => attributes;
        }
    }
}
