// Stand-in of Android for this project: android.media.MediaCodecInfo and its capabilities. Every
// codec describes a common phone's H.264 codec: sides of 2 to 1920 pixels, even, frames of at most
// 1920x1088 pixels; surface and flexible YUV input.
namespace Android.Media
{
    public static class MediaCodecCapabilities
    {
        public const int Formatyuv420flexible = 2135033992;
        public const int Formatsurface = 2130708361;
    }

    public class MediaCodecInfo : Java.Lang.Object
    {
        readonly string type;

        internal MediaCodecInfo(string type) => this.type = type;

        public string[] GetSupportedTypes() => new[] { type };

        /// <summary>
        /// The type argument is ignored and every type gets the same capabilities in this stub,
        /// unlike Android, which throws IllegalArgumentException for a type the codec does not
        /// support.
        /// </summary>
        public CodecCapabilities GetCapabilitiesForType(string type) => new CodecCapabilities();

        public class CodecCapabilities : Java.Lang.Object
        {
            public IList<int> ColorFormats { get; } = new[] { MediaCodecCapabilities.Formatyuv420flexible, MediaCodecCapabilities.Formatsurface };

            public VideoCapabilities VideoCapabilities { get; } = new VideoCapabilities();
        }

        public class VideoCapabilities : Java.Lang.Object
        {
            const int MaxSide = 1920;
            const int MaxPixels = 1920 * 1088;

            public int WidthAlignment => 2;

            public int HeightAlignment => 2;

            public Android.Util.Range SupportedWidths => Of(2, MaxSide);

            public Android.Util.Range SupportedHeights => Of(2, MaxSide);

            public Android.Util.Range GetSupportedHeightsFor(int width) => Of(2, Math.Min(MaxSide, MaxPixels / width));

            public bool IsSizeSupported(int width, int height) =>
                width >= 2 && width <= MaxSide && height >= 2 && height <= MaxSide
                && width % WidthAlignment == 0 && height % HeightAlignment == 0 && width * height <= MaxPixels;

            static Android.Util.Range Of(int lower, int upper) => new Android.Util.Range(new Java.Lang.Integer(lower), new Java.Lang.Integer(upper));
        }
    }
}
