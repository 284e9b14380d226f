/*
 * Builds a drawable tree node. Draw paints the node itself, runs the before hook, draws the
 * children in collection order, then runs the after hook. Touches reach the node first and its
 * children after. Both entry points are sealed, so subclasses change behaviour only through the
 * virtual hooks.
 */
using System.Reactive.Disposables;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Drawables;

public class CompositeDrawable: Drawable
{
    public DrawableCollection Children { get; }
    
    public CompositeDrawable(CompositeDisposable subscriptions)
    {
        Children = new DrawableCollection(this, subscriptions);
    }

    public sealed override void Draw(SKSurface surface, SKImageInfo info)
    {
        DrawSelf(surface, info);
        BeforeDrawChildren();
        Children.Draw(surface, info);
        AfterDrawChildren();
    }

    
    public virtual void BeforeDrawChildren() {}
    public virtual void AfterDrawChildren() {}
    
    public virtual void DrawSelf(SKSurface surface, SKImageInfo info) {}

    public sealed override void OnTouch(Interaction.TouchActionEventArgs args)
    {
        OnTouchSelf(args);
        Children.OnTouch(args);
    }

    public virtual void OnTouchSelf(Interaction.TouchActionEventArgs args) {}
}
