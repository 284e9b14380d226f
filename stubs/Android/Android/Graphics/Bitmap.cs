// Stand-in of Android for this project: android.graphics.Bitmap, an image; its pixels are kept in
// a SkiaSharp bitmap (the served SkiaSharp does the work).
using SkiaSharp;

namespace Android.Graphics
{
    public sealed partial class Bitmap : Java.Lang.Object
    {
        internal Bitmap(SKBitmap pixels) => Pixels = pixels;

        internal SKBitmap Pixels { get; private set; }

        public int Width => Pixels.Width;

        public int Height => Pixels.Height;

        public bool IsRecycled => Pixels == null;

        /// <summary>
        /// The config is ignored, so Rgb565 gives the same bitmap as Argb8888.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(new SKBitmap(width, height));

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
            => new Bitmap(src.Pixels.Resize(new SKImageInfo(dstWidth, dstHeight), filter ? SKFilterQuality.Medium : SKFilterQuality.None));

        public void Recycle()
        {
            Pixels?.Dispose();
            Pixels = null;
        }

        public sealed class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();

            public static Config Rgb565 { get; } = new Config();
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeFile(string pathName) => SKBitmap.Decode(pathName) is SKBitmap pixels ? new Bitmap(pixels) : null;

        // A drawable resource's image file (an XML drawable has none).
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
            => Android.Content.Res.ResourceTable.FileOf(id) is string file && !file.EndsWith(".xml") ? DecodeFile(file) : null;

        public static Bitmap DecodeStream(Stream stream) => SKBitmap.Decode(stream) is SKBitmap pixels ? new Bitmap(pixels) : null;

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
            => SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length)) is SKBitmap pixels ? new Bitmap(pixels) : null;
    }
}
