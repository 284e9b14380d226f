/*
 * Records a freehand stroke as one SKPath. A press starts a new contour with MoveTo, and each move
 * extends it with LineTo. The release is not handled, so every stroke accumulates in the same path
 * and is redrawn in full on each Draw.
 */
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Skia.Assistances;
using Nornetix.Core.Presentation.Skia.Drawables;
using Nornetix.Core.Presentation.Skia.Interaction;
using Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.PaintAndMove.Drawables;

public class PaintedPath : IDrawOnCanvas, IDrawableWithVisibility, IManipulatable
{
    private readonly SKPath path = new SKPath();

    public PaintedPath()
    {
        OnTouch = new TouchPipeline(
            pressed: point => { path.MoveTo(point); },
            moved: point => { path.LineTo(point); });
    }

    public bool IsVisible { get; set; }
    

    public void Draw(SKCanvas canvas)
    {
        using var paint = new SKPaint();
        paint.Style = SKPaintStyle.Stroke;
        // The width is in canvas units, so it scales with whatever matrix the caller has set.
        paint.StrokeWidth = 10;
        paint.StrokeCap = SKStrokeCap.Round;
        paint.StrokeJoin = SKStrokeJoin.Round;
        paint.IsAntialias = true;
        paint.Color = SKColor.Parse("#333333");
        canvas.DrawPath(path, paint);
    }

    public ITouchPipeline OnTouch { get; }
}
