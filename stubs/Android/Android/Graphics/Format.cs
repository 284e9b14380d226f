// Stand-in of Android for this project: android.graphics.PixelFormat's opacity values, as Format.
namespace Android.Graphics
{
    public enum Format
    {
        Unknown = 0,
        Translucent = -3,
        Transparent = -2,
        Opaque = -1,
    }
}
