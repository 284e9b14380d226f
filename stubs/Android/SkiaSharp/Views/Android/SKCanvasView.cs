// Stand-in of SkiaSharp.Views.Android for this project: SKCanvasView, a view painted with SkiaSharp
// (the served SkiaSharp). Drawn onto a canvas that holds a bitmap, it paints into that bitmap.
namespace SkiaSharp.Views.Android
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    public class SKCanvasView : global::Android.Views.View
    {
        public SKCanvasView(global::Android.Content.Context context) : base(context)
        {
        }

        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e) => PaintSurface?.Invoke(this, e);

        protected override void OnDraw(global::Android.Graphics.Canvas canvas)
        {
            var pixels = canvas.Bitmap?.Pixels;
            if (pixels == null)
                return;
            using var surface = SKSurface.Create(pixels.Info, pixels.GetPixels(), pixels.RowBytes);
            OnPaintSurface(new SKPaintSurfaceEventArgs(surface, pixels.Info));
        }
    }
}
