/*
 * Runs the inner pipeline for every action, presses and releases included, then signals
 * Invalidate. Because the signal comes after the handler, the redraw it triggers sees the updated
 * state.
 */
using SkiaSharp;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Skia.Drawables;

namespace Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;

public class InvalidateOnEachStep: ITouchPipeline
{
    private readonly IInvalidatable invalidatable;
    private readonly ITouchPipeline touch;

    public InvalidateOnEachStep(IInvalidatable invalidatable, ITouchPipeline touch)
    {
        this.invalidatable = invalidatable;
        this.touch = touch;
    }

    public void Process(long id, SKPoint point, TouchActionType actionType)
    {
        touch.Process(id, point, actionType);
        invalidatable.Invalidate.OnNext();
    }
}
