// Stand-in of Android for this project: android.media.MediaMuxer; it keeps its state and writes
// nothing.
namespace Android.Media
{
    public class MediaMuxer : Java.Lang.Object
    {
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
