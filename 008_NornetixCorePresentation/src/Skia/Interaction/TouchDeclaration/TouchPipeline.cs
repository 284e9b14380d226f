/*
 * Ends a pipeline by calling the callback registered for the event's action with the point. Any
 * callback may be left out, and the touch id is ignored.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;

public class TouchPipeline : ITouchPipeline
{
    private readonly Action<SKPoint>? pressed;
    private readonly Action<SKPoint>? moved;
    private readonly Action<SKPoint>? released;
    private readonly Action<SKPoint>? cancelled;

    public TouchPipeline(Action<SKPoint>? pressed = null, Action<SKPoint>? moved = null, Action<SKPoint>? released = null, Action<SKPoint>? cancelled = null)
    {
        this.pressed = pressed;
        this.moved = moved;
        this.released = released;
        this.cancelled = cancelled;
    }

    public void Process(long id, SKPoint point, TouchActionType actionType)
    {
        // Action types without a case, and actions whose callback is null, do nothing. For
        // example, a pipeline built with only moved ignores presses, releases and cancels.
        switch (actionType)
        {
            case TouchActionType.Pressed:
                pressed?.Invoke(point);
                break;
            
            case TouchActionType.Moved:
                moved?.Invoke(point);
                break;
            
            case TouchActionType.Released:
                released?.Invoke(point);
                break;
            
            case TouchActionType.Cancelled:
                cancelled?.Invoke(point);
                break;
        }
    }
}
