/*
 * Lets the user drag out a solid dark rectangle. Touch points are kept as start and end: a press
 * sets both, while a move or release updates only end. Frame is rebuilt from the two points on
 * every read, so drawing always matches the latest gesture.
 */
using Nornetix.Core.Presentation.Skia.Assistances;
using Nornetix.Core.Presentation.Skia.Drawables;
using Nornetix.Core.Presentation.Skia.Interaction;
using Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;
using Nornetix.Core.Presentation.Skia.Math;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.PaintAndMove.Drawables;

public class GrayOutBox : IDrawOnCanvas, IDrawableWithVisibility, IManipulatable, IWithFrame
{
    private SKPoint start;
    private SKPoint end;

    public GrayOutBox()
    {
        OnTouch = new TouchPipeline(
            pressed: point =>
            {
                start = point;
                end = point;
            }, moved: point => { end = point; },
            released: point => { end = point; });
    }

    public bool IsVisible { get; set; }

    /// <summary>
    /// Same effect as a press: the box collapses to a single point at the given location, and the
    /// id is not used.
    /// </summary>
    public void Start(long id, SKPoint point)
    {
        start = point;
        end = point;
    }

    public void Draw(SKCanvas canvas)
    {
        using var paint = new SKPaint();
        paint.Style = SKPaintStyle.Fill;
        paint.StrokeCap = SKStrokeCap.Round;
        paint.StrokeJoin = SKStrokeJoin.Round;
        paint.IsAntialias = true;
        paint.Color = SKColor.Parse("#333333");
        canvas.DrawRect(Frame, paint);
    }

    public ITouchPipeline OnTouch { get; }

    /// <summary>
    /// Before any touch, both points are (0,0), so Frame is empty and Draw paints nothing visible.
    /// </summary>
    public SKRect Frame => new RectFromPoints(start, end).Rect;
}
