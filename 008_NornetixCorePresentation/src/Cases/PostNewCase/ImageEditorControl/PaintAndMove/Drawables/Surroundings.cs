/*
 * Paints the parts of View lying outside Image in the background color. Because it is drawn last,
 * it hides any bitmap content that is zoomed or moved beyond the image frame.
 */
using Nornetix.Core.Presentation.Skia.Drawables;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.PaintAndMove.Drawables;

public class Surroundings : IDrawOnCanvas
{
    public SKRect View { get; set; }
    public SKRect Image { get; set; }
    public SKColor Background { get; set; }

    public void Draw(SKCanvas canvas)
    {
        using var paint = new SKPaint();
        paint.Color = Background;
        paint.IsAntialias = true;
        paint.Style = SKPaintStyle.Fill;
        // The top and bottom bands span the full width, and the side bands cover only the image's
        // height, so corners are not painted twice. A view of 0,0,400,800 with an image of
        // 0,200,400,500 gives bands 0–200 and 500–800, with zero-width sides.
        var leftZone = new SKRect(View.Left, Image.Top, Image.Left, Image.Bottom);
        var topZone = new SKRect(View.Left, View.Top, View.Right, Image.Top);
        var rightZone = new SKRect(Image.Right, Image.Top, View.Right, Image.Bottom);
        var bottomZone = new SKRect(View.Left, Image.Bottom, View.Right, View.Bottom);
        canvas.DrawRect(topZone, paint);
        canvas.DrawRect(bottomZone, paint);
        canvas.DrawRect(leftZone, paint);
        canvas.DrawRect(rightZone, paint);
    }
}
