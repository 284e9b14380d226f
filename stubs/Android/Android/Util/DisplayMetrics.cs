// Stand-in of Android for this project: android.util.DisplayMetrics of a 1080x1920 screen; one dp is one pixel.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 1f;

        public float ScaledDensity { get; set; } = 1f;

        public int DensityDpi { get; set; } = 160;

        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 1920;

        public float Xdpi { get; set; } = 160f;

        public float Ydpi { get; set; } = 160f;
    }
}
