/*
 * Shows the draw and touch path. Each draw clears the surface and paints a fixed square whose
 * colour shows whether a touch has been seen. The drawing assistant and the child collection,
 * which the assistant also receives, then paint on top. A touch marks the square as touched,
 * requests a redraw through Invalidate and passes on to the assistant.
 */
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.PaintAndMove.Drawables;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Skia.Assistances;
using Nornetix.Core.Presentation.Skia.Interaction;
using Nornetix.CrossCutting.Logging;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Drawables;

public class DemoDrawable : Drawable
{
    private bool touched;
    private readonly DrawableCollection draws;
    private readonly DrawingAssistant<GrayOutBox> assistant;
    private readonly ILogger logger = CrossCutting.ObjectFactory.Instance.Get<ILogger>();

    public DemoDrawable()
    {
        draws = new DrawableCollection(this, new CompositeDisposable());
        assistant = new DrawingAssistant<GrayOutBox>(this, draws);
    }

    public void Draw(SKCanvas canvas)
    {
        using var paint = new SKPaint();
        paint.Style = SKPaintStyle.Fill;
        paint.StrokeCap = SKStrokeCap.Round;
        paint.StrokeJoin = SKStrokeJoin.Round;
        paint.IsAntialias = true;
        // The flag is never reset, so after the first touch the square stays red on every later
        // draw.
        paint.Color = touched ? SKColor.Parse("#FF3333") : SKColor.Parse("#333333");

        // SKCanvas.DrawRect takes x, y, width and height here, so the square spans 10 to 110 on
        // both axes.
        canvas.DrawRect(10, 10, 100, 100, paint);
    }

    public override void Draw(SKSurface surface, SKImageInfo info)
    {
        surface.Canvas.Clear();
        Draw(surface.Canvas);

        logger.Debug("Draw");

        assistant.Draw(surface.Canvas);
        
        logger.Debug($"Draws: {draws.Count()}.");
        draws.Draw(surface.Canvas);
    }
    
    public override void OnTouch(TouchActionEventArgs args)
    {
        base.OnTouch(args);
        
        touched = true;
        Invalidate.OnNext();
        logger.Debug($"Touched {args.Location.X};{args.Location.Y}");

        assistant.OnTouch(args);
    }
}
