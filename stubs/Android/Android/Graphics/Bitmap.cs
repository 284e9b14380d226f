// Stand-in of Android for this project: android.graphics.Bitmap, an image of a given size (its pixels are not kept).
namespace Android.Graphics
{
    public sealed partial class Bitmap : Java.Lang.Object
    {
        Bitmap(int width, int height, Config config)
        {
            Width = width;
            Height = height;
            BitmapConfig = config;
        }

        public int Width { get; }

        public int Height { get; }

        public Config BitmapConfig { get; }

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, config);

        public void Recycle()
        {
        }

        public sealed class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();

            public static Config Rgb565 { get; } = new Config();
        }
    }
}
