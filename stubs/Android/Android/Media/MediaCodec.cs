// Stand-in of Android for this project: android.media.MediaCodec; there is no codec on this host,
// so a codec keeps its format and state and encodes nothing: each buffer queued in comes out with
// the same size, time and flags, and a frame rendered onto an encoder's input surface comes out
// of that encoder as an empty buffer.
namespace Android.Media
{
    [Flags]
    public enum MediaCodecConfigFlags
    {
        None = 0,
        Encode = 1
    }

    [Flags]
    public enum MediaCodecBufferFlags
    {
        None = 0,
        KeyFrame = 1,
        CodecConfig = 2,
        EndOfStream = 4
    }

    public static class MediaCodecInfoState
    {
        public const int TryAgainLater = -1;
        public const int OutputFormatChanged = -2;
    }

    public class MediaCodec : Java.Lang.Object
    {
        public class BufferInfo : Java.Lang.Object
        {
            public int Offset { get; set; }
            public int Size { get; set; }
            public long PresentationTimeUs { get; set; }
            public MediaCodecBufferFlags Flags { get; set; }

            public void Set(int newOffset, int newSize, long newTimeUs, MediaCodecBufferFlags newFlags)
            {
                Offset = newOffset;
                Size = newSize;
                PresentationTimeUs = newTimeUs;
                Flags = newFlags;
            }
        }

        readonly Queue<(int Size, long TimeUs, MediaCodecBufferFlags Flags)> pending = new();
        readonly Java.Nio.ByteBuffer buffer = Java.Nio.ByteBuffer.Allocate(0);
        (int Size, long TimeUs, MediaCodecBufferFlags Flags) current;
        bool formatReported;
        Android.Views.Surface output;

        MediaCodec(string type)
        {
            Type = type;
        }

        public string Type { get; }
        public MediaFormat OutputFormat { get; private set; }
        public MediaCodecInfo CodecInfo => new MediaCodecInfo(Type);
        public bool Started { get; private set; }
        public bool InputEnded { get; private set; }

        public static MediaCodec CreateEncoderByType(string type) => new MediaCodec(type);

        public static MediaCodec CreateDecoderByType(string type) => new MediaCodec(type);

        /// <summary>
        /// The crypto and flags arguments are ignored, while Android uses the Encode flag to set
        /// the codec up as an encoder.
        /// </summary>
        public void Configure(MediaFormat format, Java.Lang.Object surface, Java.Lang.Object crypto, MediaCodecConfigFlags flags)
        {
            OutputFormat = format;
            output = surface as Android.Views.Surface;
        }

        public Android.Views.Surface CreateInputSurface() => new Android.Views.Surface(this);

        public void Start() => Started = true;

        public void Stop() => Started = false;

        /// <summary>
        /// Release only clears Started, so the codec stays usable, while on Android a released
        /// codec throws on further calls.
        /// </summary>
        public void Release() => Started = false;

        /// <summary>
        /// Always returns index 0 with no wait or state check, while Android throws
        /// IllegalStateException when the codec is not executing and returns -1 when no buffer
        /// frees up in time.
        /// </summary>
        public int DequeueInputBuffer(long timeoutUs) => 0;

        public Java.Nio.ByteBuffer GetInputBuffer(int index) => buffer;

        public Java.Nio.ByteBuffer GetOutputBuffer(int index) => buffer;

        public void QueueInputBuffer(int index, int offset, int size, long presentationTimeUs, MediaCodecBufferFlags flags) =>
            pending.Enqueue((size, presentationTimeUs, flags));

        public int DequeueOutputBuffer(BufferInfo info, long timeoutUs)
        {
            if (!formatReported)
            {
                formatReported = true;
                return MediaCodecInfoState.OutputFormatChanged;
            }
            if (pending.Count == 0)
                return MediaCodecInfoState.TryAgainLater;
            current = pending.Dequeue();
            info.Set(0, current.Size, current.TimeUs, current.Flags);
            return 0;
        }

        public void ReleaseOutputBuffer(int index, bool render)
        {
            if (render && output?.Consumer != null && !current.Flags.HasFlag(MediaCodecBufferFlags.EndOfStream))
                output.Consumer.pending.Enqueue((0, current.TimeUs, MediaCodecBufferFlags.None));
        }

        public void SignalEndOfInputStream()
        {
            InputEnded = true;
            pending.Enqueue((0, current.TimeUs, MediaCodecBufferFlags.EndOfStream));
        }
    }
}
