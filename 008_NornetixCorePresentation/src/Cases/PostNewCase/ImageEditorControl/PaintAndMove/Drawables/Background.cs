/*
 * Fills the whole canvas, from 0,0 to CanvasSize, with one color. View, Image, Width and Height
 * play no part in drawing, so CanvasSize must be set first; EditAndMoveImage calls
 * ReadContext(this) on it before each Draw.
 */
using Nornetix.Core.Presentation.Skia.Drawables;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.PaintAndMove.Drawables;

public class Background : IDrawOnCanvas, IDrawableContext
{
    public SKRect View { get; set; }
    public SKRect Image { get; set; }
    public SKColor Color { get; set; }

    public void Draw(SKCanvas canvas)
    {
        using var paint = new SKPaint();
        paint.Color = this.Color;
        paint.IsAntialias = true;
        paint.Style = SKPaintStyle.Fill;
        canvas.DrawRect(new SKRect(0, 0, CanvasSize.Width, CanvasSize.Height), paint);
    }

    public SKSize CanvasSize { get; set; }
    public float Width { get; set; }
    public float Height { get; set; }
}
