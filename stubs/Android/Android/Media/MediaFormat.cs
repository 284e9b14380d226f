// Stand-in of Android for this project: android.media.MediaFormat, a map of format keys to values.
namespace Android.Media
{
    public class MediaFormat : Java.Lang.Object
    {
        public const string KeyWidth = "width";
        public const string KeyHeight = "height";
        public const string KeyMime = "mime";
        public const string KeyBitRate = "bitrate";
        public const string KeyColorFormat = "color-format";
        public const string KeyFrameRate = "frame-rate";
        public const string KeyIFrameInterval = "i-frame-interval";
        public const string KeyDuration = "durationUs";
        public const string KeyRotation = "rotation-degrees";

        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static MediaFormat CreateVideoFormat(string mime, int width, int height)
        {
            var format = new MediaFormat();
            format.SetString(KeyMime, mime);
            format.SetInteger(KeyWidth, width);
            format.SetInteger(KeyHeight, height);
            return format;
        }

        public bool ContainsKey(string name) => values.ContainsKey(name);

        public int GetInteger(string name) =>
            (int)values[name];

        public void SetInteger(string name, int value) => values[name] = value;

        /// <summary>
        /// Convert.ToInt64 here also reads a value set by SetInteger, unlike Android, where getLong
        /// throws ClassCastException for a value that is not a long.
        /// </summary>
        public long GetLong(string name) => Convert.ToInt64(values[name]);

        public string GetString(string name) => values.TryGetValue(name, out var value) ? (string)value : null;

        public void SetString(string name, string value) => values[name] = value;
    }
}
