/*
 * Holds a parent drawable's children and passes drawing and touches on to them in the order the
 * inner collection enumerates them. The inner collection is given a callback that copies the
 * parent's context into a Drawable, or only its Invalidate subject into another invalidatable
 * item. Drawing and touching copy this again on every call, so children follow later changes to
 * the parent. Drawing chooses a canvas or surface call from the interfaces a child implements and
 * skips hidden children. Undo removes the last child, or the last child of a given type.
 */
using System.Collections;
using System.Reactive.Disposables;
using SkiaSharp;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Skia.Interaction;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Skia.Drawables;

public class DrawableCollection : IEnumerable<IDrawable>
{
    private readonly Drawable parent;

    private readonly Presentation.Cases.PostNewCase.ItemWithSubscriptionCollection<IDrawable> children;
    private readonly ILogger logger = CrossCutting.ObjectFactory.Instance.Get<ILogger>();

    public DrawableCollection(Drawable parent, CompositeDisposable subscriptions)
    {
        this.parent = parent;

        children = new Presentation.Cases.PostNewCase.ItemWithSubscriptionCollection<IDrawable>(
            new SimpleList<IDrawable>(),
            drawable =>
            {
                // A Drawable gets the full context, while other invalidatable items get only the
                // parent's Invalidate subject. The callback returns an empty disposable, so it
                // adds no subscription of its own.
                if ((object)drawable is Drawable drawableBase)
                {
                    parent.CopyContextTo(drawableBase);
                }
                else if ((object)drawable is IInvalidatable invalidatable)
                {
                    invalidatable.Invalidate = parent.Invalidate;
                }

                return System.Reactive.Disposables.Disposable.Empty;
            })
        .InScopeOf(subscriptions);
    }

    public void Add(IDrawable node)
    {
        children.Add(node);
    }

    public void Remove(IDrawable node)
    {
        children.Remove(node);
    }

    public void Draw(SKSurface surface, SKImageInfo info)
    {
        foreach (IDrawable drawableNode in children)
        {
            ProcessDrawable(drawableNode, out bool isNodeVisible);

            if (isNodeVisible)
            {
                // Canvas drawing is tried first, so a node that implements both interfaces is
                // drawn only on the canvas. A visible node that implements neither is only logged
                // as a warning.
                if ((object)drawableNode is IDrawOnCanvas drawable)
                {
                    drawable.Draw(surface.Canvas);
                }
                else if ((object)drawableNode is IDrawOnSurface drawableOnSurface)
                {
                    drawableOnSurface.Draw(surface, info);
                }
                else
                {
                    logger.Warning($"Node {drawableNode.GetType()} cannot be drawn.");
                }
            }
        }
    }
    
    /// <summary>
    /// In this variant only visible children that implement IDrawOnCanvas are drawn. Other children
    /// still get their context refreshed and are then skipped without a warning.
    /// </summary>
    public void Draw(SKCanvas canvas)
    {
        foreach (IDrawable drawableNode in children)
        {
            ProcessDrawable(drawableNode, out bool isNodeVisible);

            if (drawableNode is IDrawOnCanvas drawable)
            {
                if (isNodeVisible)
                {
                    drawable.Draw(canvas);
                }
            }
        }
    }

    
    /// <summary>
    /// Pushes the parent's size and Invalidate into the node before each use and reports its
    /// visibility. A node that does not expose visibility counts as visible. A Drawable matches all
    /// three type checks, so it receives the same values more than once.
    /// </summary>
    private void ProcessDrawable(IDrawable drawableNode, out bool isNodeVisible)
    {
        if ((object)drawableNode is IDrawableContext drawableWithRect)
        {
            drawableWithRect.CanvasSize = parent.CanvasSize;
            drawableWithRect.Height = parent.Height;
            drawableWithRect.Width = parent.Width;
        }

        if ((object)drawableNode is Drawable drawableBase)
        {
            parent.CopyContextTo(drawableBase);
        }

        if ((object)drawableNode is IInvalidatable invalidatable)
        {
            invalidatable.Invalidate = parent.Invalidate;
        }

        isNodeVisible = true;
        if ((object)drawableNode is IDrawableWithVisibility visibleDrawableWithRect)
        {
            isNodeVisible = visibleDrawableWithRect.IsVisible;
        }
    }

    /// <summary>
    /// Only the Invalidate subject is refreshed here, not the size. An interactive node gets the
    /// touch unless it exposes visibility and is hidden. Every eligible child sees the touch; there
    /// is no hit test and no stop after the first handler.
    /// </summary>
    public void OnTouch(TouchActionEventArgs args)
    {
        foreach (IDrawable drawableNode in children)
        {
            if (drawableNode is IInvalidatable invalidatable)
            {
                invalidatable.Invalidate = parent.Invalidate;
            }
            
            if (drawableNode is IInteractive interactive)
            {
                if (drawableNode is IDrawableWithVisibility visibleDrawableWithRect)
                {
                    if (visibleDrawableWithRect.IsVisible)
                    {
                        interactive.OnTouch(args);
                    }
                }
                else
                {
                    interactive.OnTouch(args);
                }
            }
        }
    }


    public void Clear()
    {
        children.Clear();
    }

    public int Count()
    {
        return children.Count();
    }

    /// <summary>
    /// Removes whatever the inner collection's Last returns and does nothing when the collection is
    /// empty.
    /// </summary>
    public void Undo()
    {
        if (children.Any())
        {
            children.Remove(children.Last());
        }
    }

    /// <summary>
    /// Removes only the last child that is a T. For example, children [box1, line, box2] with T as
    /// the box type leave [box1, line]. Nothing happens when no child is a T.
    /// </summary>
    public void Undo<T>()
    {
        
        IDrawable? lastOfType = children.LastOrDefault(x => (object)x is T);
        if (lastOfType != null)
        {
            children.Remove(lastOfType);
        }
    }

    /// <summary>
    /// Enumerates a copy made by ToList, so callers may Add or Remove while looping without
    /// disturbing the loop.
    /// </summary>
    public IEnumerator<IDrawable> GetEnumerator() => children.ToList().GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
