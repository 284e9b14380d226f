// Stand-in of Android for this project: android.media.MediaExtractor; there is no media parser on
// this host, so a file shows no tracks and no samples.
namespace Android.Media
{
    public class MediaExtractor : Java.Lang.Object
    {
        string path;

        public int TrackCount => 0;

        public long SampleTime => -1;

        public void SetDataSource(string path)
        {
            if (!File.Exists(path))
                throw new Java.IO.IOException("No such file: " + path);
            this.path = path;
        }

        public MediaFormat GetTrackFormat(int index) =>
            throw new Java.Lang.IllegalArgumentException($"No track {index} in {path}");

        public void SelectTrack(int index) => GetTrackFormat(index);

        public int ReadSampleData(Java.Nio.ByteBuffer byteBuf, int offset) => -1;

        public bool Advance() => false;

        public void Release() => path = null;
    }
}
