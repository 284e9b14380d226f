// Stand-in of Android for this project: android.media.MediaMuxer; it keeps its state and tracks and
// writes nothing.
namespace Android.Media
{
    public enum MuxerOutputType
    {
        Mpeg4 = 0
    }

    public class MediaMuxer : Java.Lang.Object
    {
        int tracks;

        /// <summary>
        /// Path and format are ignored here; Android opens the output file and throws IOException
        /// if it cannot.
        /// </summary>
        public MediaMuxer(string path, MuxerOutputType format)
        {
        }

        public int AddTrack(MediaFormat format) => Started
            ? throw new Java.Lang.IllegalStateException("Muxer is already started")
            : tracks++;

        public void WriteSampleData(int trackIndex, Java.Nio.ByteBuffer byteBuf, MediaCodec.BufferInfo bufferInfo)
        {
            if (!Started || trackIndex >= tracks)
                throw new Java.Lang.IllegalStateException("Muxer is not started or has no such track");
        }

        public bool Started { get; private set; }

        public void Start()
        {
            if (Started)
                throw new Java.Lang.IllegalStateException("Muxer is already started");
            Started = true;
        }

        public void Stop() => Started = false;

        public void Release() => Started = false;
    }
}
