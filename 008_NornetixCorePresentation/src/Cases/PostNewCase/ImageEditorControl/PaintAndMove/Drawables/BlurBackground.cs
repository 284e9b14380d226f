/*
 * Draws a heavily blurred copy of the current bitmap, stretched into Rect, over a dark fill. The
 * blurred bitmap is built lazily from Bitmap and kept until Bitmap is replaced, so the costly blur
 * runs once per image rather than once per frame.
 */
using System;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Skia.Drawables;
using Nornetix.Core.Presentation.Skia.Math;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.PaintAndMove.Drawables;

public class BlurBackground : IDrawOnCanvas
{
    private SKBitmap bitmap;
    private readonly Cached<SKBitmap> blurBitmap;

    public BlurBackground()
    {
        // The blur is always built over the bitmap's full pixel rectangle, and it is independent
        // of Rect; Draw only stretches the result into Rect.
        new Deferred<SKBitmap>(() => Bitmap == null ? new SKBitmap() : BlurBitmap(Bitmap, new SKRect(0, 0, Bitmap.Width, Bitmap.Height)))
            .Cached()
            .As(out blurBitmap);
    }

    public SKBitmap Bitmap
    {
        get => bitmap;
        set
        {
            bitmap = value;
            blurBitmap.Invalidate();
        }
    }

    public SKRect Rect { get; set; }

    public void Draw(SKCanvas canvas)
    {
        if (blurBitmap.Value == null)
            return;
        using var paint = new SKPaint();
        paint.IsAntialias = true;
        paint.Color = (SKColor)0xff1f1f1f;
        paint.Style = SKPaintStyle.Fill;
        canvas.DrawRect(Rect, paint);
        canvas.DrawBitmap(blurBitmap.Value, Rect, paint);
    }

    /// <summary>
    /// The source is first shrunk to a tiny bitmap, then blurred and drawn back up to rect's size.
    /// For a 3000x2000 bitmap and rect, the temporary bitmap is 18x12 and the sigma is
    /// min(0.08*3000, 100) = 100.
    /// </summary>
    internal static SKBitmap BlurBitmap(SKBitmap bitmap, SKRect rect)
    {
        var newBitmap = new SKBitmap((int)rect.Width, (int)rect.Height);
        var width = ReducedSize(bitmap.Width);
        var height = ReducedSize(bitmap.Height);
        using var tempBitmap = new SKBitmap(width, height);
        using var canvas = new SKCanvas(newBitmap);
        using var paint = new SKPaint();
        bitmap.ScalePixels(tempBitmap, SKFilterQuality.Low);
        paint.IsAntialias = true;
        var blurValue = 0.08f * System.Math.Max(rect.Width, rect.Height);
        blurValue = blurValue < 100 ? blurValue : 100;
        paint.ImageFilter = SKImageFilter.CreateBlur(blurValue, blurValue);
        canvas.Clear();
        canvas.DrawBitmap(tempBitmap, rect, paint);
        GC.Collect(0);
        return newBitmap;
    }

    internal static int ReducedSize(float value)
    {
        const float rate = 0.006f;
        var size = (int)(value * rate);
        // A floor of 2 keeps small images from shrinking to nothing: a 300-pixel side gives
        // (int)1.8 = 1, which is raised to 2.
        return size <= 2 ? 2 : size;
    }
}
