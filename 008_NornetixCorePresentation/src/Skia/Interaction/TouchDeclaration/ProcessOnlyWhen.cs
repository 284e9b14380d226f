/*
 * Lets a touch sequence through only when its press point satisfies the condition. A passing press
 * records the id, and the later moves and the final release or cancel for that id are forwarded.
 * The id is forgotten after the release or cancel. Met reflects only the most recent press.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;

public class ProcessOnlyWhen: ITouchPipeline
{
    private readonly Func<SKPoint, bool> condition;
    private readonly ITouchPipeline touch;
    
    private readonly List<long> allowedEvents = new List<long>();
    public bool Met { get; set; }

    public ProcessOnlyWhen(Func<SKPoint, bool> condition, ITouchPipeline touch)
    {
        this.condition = condition;
        this.touch = touch;
    }

    public void Process(long id, SKPoint point, TouchActionType actionType)
    {
        switch (actionType)
        {
            case TouchActionType.Pressed:
                if (condition.Invoke(point))
                {
                    Met = true;
                    allowedEvents.Add(id);
                    touch.Process(id, point, actionType);
                }
                else
                {
                    // A failing press does not clear ids allowed by earlier presses.
                    Met = false;
                }

                break;
            
            case TouchActionType.Released:
            case TouchActionType.Cancelled:
                if (allowedEvents.Contains(id))
                {
                    touch.Process(id, point, actionType);
                }
                // Removal also runs for unknown ids; List.Remove then simply returns false.
                allowedEvents.Remove(id);
                break;
            
            default:
                if (allowedEvents.Contains(id))
                {
                    touch.Process(id, point, actionType);
                }

                break;
        }
    }
}
