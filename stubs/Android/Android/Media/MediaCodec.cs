// Stand-in of Android for this project: android.media.MediaCodec; there is no codec on this host,
// so a codec keeps its format and state and encodes nothing.
namespace Android.Media
{
    [Flags]
    public enum MediaCodecConfigFlags
    {
        None = 0,
        Encode = 1
    }

    public class MediaCodec : Java.Lang.Object
    {
        public class BufferInfo : Java.Lang.Object
        {
            public int Offset { get; set; }
            public int Size { get; set; }
            public long PresentationTimeUs { get; set; }
        }

        MediaCodec(string type)
        {
            Type = type;
        }

        public string Type { get; }
        public MediaFormat OutputFormat { get; private set; }
        public bool Started { get; private set; }
        public bool InputEnded { get; private set; }

        public static MediaCodec CreateEncoderByType(string type) => new MediaCodec(type);

        public static MediaCodec CreateDecoderByType(string type) => new MediaCodec(type);

        public void Configure(MediaFormat format, Java.Lang.Object surface, Java.Lang.Object crypto, MediaCodecConfigFlags flags) => OutputFormat = format;

        public void Start() => Started = true;

        public void Stop() => Started = false;

        public void Release() => Started = false;

        public void SignalEndOfInputStream() => InputEnded = true;
    }
}
