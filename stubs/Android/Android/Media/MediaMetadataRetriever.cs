// Stand-in of Android for this project: android.media.MediaMetadataRetriever; there is no video
// decoder: a video has no metadata and its frames are blank images.
using Android.Graphics;

namespace Android.Media
{
    /// <summary>
    /// Unlike Android, no video is read: metadata is null, and once a file is set, every frame is a
    /// blank 1x1 bitmap at any time.
    /// </summary>
    public class MediaMetadataRetriever : Java.Lang.Object, IDisposable
    {
        public const int OptionClosestSync = 2;

        string path;

        public void SetDataSource(string path)
        {
            if (!File.Exists(path))
                throw new Java.Lang.IllegalArgumentException("No such file: " + path);
            this.path = path;
        }

        public string ExtractMetadata(MetadataKey keyCode) => null;

        public Bitmap GetFrameAtTime(long timeUs) => path == null ? null : Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888);

        public Bitmap GetFrameAtTime(long timeUs, Option option) => GetFrameAtTime(timeUs);

        public Bitmap FrameAtTime => GetFrameAtTime(0);

        public void Release() => path = null;
    }

    public enum MetadataKey
    {
        Duration = 9,
        VideoWidth = 18,
        VideoHeight = 19,
        VideoRotation = 24,
        Bitrate = 20,
    }

    public enum Option
    {
        PreviousSync = 0,
        NextSync = 1,
        ClosestSync = 2,
        Closest = 3,
    }
}
