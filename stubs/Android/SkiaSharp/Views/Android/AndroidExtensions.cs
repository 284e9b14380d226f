// Stand-in of SkiaSharp.Views.Android for this project: conversions between Android bitmaps and
// colours and SkiaSharp's (the served SkiaSharp).
namespace SkiaSharp.Views.Android
{
    public static class AndroidExtensions
    {
        public static SKBitmap ToSKBitmap(this global::Android.Graphics.Bitmap bitmap) => bitmap.Pixels.Copy();

        public static global::Android.Graphics.Bitmap ToBitmap(this SKBitmap skiaBitmap) => new global::Android.Graphics.Bitmap(skiaBitmap.Copy());

        public static global::Android.Graphics.Bitmap ToBitmap(this SKImage skiaImage) => new global::Android.Graphics.Bitmap(SKBitmap.FromImage(skiaImage));

        public static SKColor ToSKColor(this global::Android.Graphics.Color color) => new SKColor(color.R, color.G, color.B, color.A);

        public static global::Android.Graphics.Color ToColor(this SKColor color) => global::Android.Graphics.Color.Argb(color.Alpha, color.Red, color.Green, color.Blue);
    }
}
