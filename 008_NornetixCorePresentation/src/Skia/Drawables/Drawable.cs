/*
 * Base for drawables: an abstract surface draw, a settable Invalidate subject for redraw requests,
 * visibility, and canvas size, width and height pushed down by parents. CopyContextTo hands the
 * same Invalidate instance to the target, so a child's redraw request reaches whoever observes the
 * parent.
 */
using System.Reactive.Subjects;
using SkiaSharp;
using Nornetix.Core.Presentation.Skia.Interaction;

namespace Nornetix.Core.Presentation.Skia.Drawables;

public abstract class Drawable : IDrawOnSurface, IDrawable, IDrawableWithVisibility, IInvalidatable, IInteractive, IDrawableContext
{
    public abstract void Draw(SKSurface surface, SKImageInfo info);

    public Subject<System.Reactive.Unit> Invalidate { get; set; } = new();

    public bool IsVisible { get; set; } = true;

    public SKSize CanvasSize { get; set; }
    public SKRect CanvasRect => new SKRect(0, 0, CanvasSize.Width, CanvasSize.Height);

    public float Width { get; set; }

    public float Height { get; set; }

    public void CopyContextTo(Drawable drawable)
    {
        drawable.CanvasSize = CanvasSize;
        drawable.Width = Width;
        drawable.Height = Height;
        drawable.Invalidate = Invalidate;
    }

    public virtual void OnTouch(TouchActionEventArgs args)
    {
        
    }
}
