/*
 * Runs the inner pipeline for every action but signals Invalidate only after Moved events.
 * Presses, releases and cancels update state without requesting a redraw here.
 */
using SkiaSharp;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Skia.Drawables;

namespace Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;

public class InvalidateOnMove: ITouchPipeline
{
    private readonly IInvalidatable invalidatable;
    private readonly ITouchPipeline touch;

    public InvalidateOnMove(IInvalidatable invalidatable, ITouchPipeline touch)
    {
        this.invalidatable = invalidatable;
        this.touch = touch;
    }

    public void Process(long id, SKPoint point, TouchActionType actionType)
    {
        touch.Process(id, point, actionType);
        // The signal follows the handler, so observers redraw with the moved state.
        if (actionType == TouchActionType.Moved)
        {
            invalidatable.Invalidate.OnNext();
        }
    }
}
