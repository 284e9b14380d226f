/*
 * Keeps a record of previous and new point for each touch id while passing events on. A press
 * creates the record and a release or cancel removes it after the inner call. Any non-press event
 * for an id with no record is dropped. AllTouches returns a new array holding the same record
 * objects that are updated in place.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;

public class MaintainHistory : ITouchPipeline
{
    private readonly Dictionary<long, TouchHistoryRecord> touchDictionary = new();
    private readonly ITouchPipeline touch;

    public TouchHistoryRecord[] AllTouches
    {
        get
        {
            var result = new TouchHistoryRecord[touchDictionary.Count];
            touchDictionary.Values.CopyTo(result, 0);
            return result;
        }
    }

    public MaintainHistory(ITouchPipeline touch)
    {
        this.touch = touch;
    }

    public void Process(long id, SKPoint point, TouchActionType actionType)
    {
        switch (actionType)
        {
            case TouchActionType.Pressed:
                // Dictionary.Add throws ArgumentException if the same id is pressed again before
                // its release or cancel.
                touchDictionary.Add(id, new TouchHistoryRecord{PreviousPoint = point, NewPoint = point});
                touch.Process(id, point, actionType);
                break;
            
            case TouchActionType.Moved:
                if (touchDictionary.ContainsKey(id))
                {
                    TouchHistoryRecord record = touchDictionary[id];
                    record.NewPoint = point;
        
                    touch.Process(id, point, actionType);

                    // Because NewPoint was just set, this makes both points equal until the next
                    // move. The inner pipeline sees the old PreviousPoint during its call.
                    record.PreviousPoint = record.NewPoint;
                }
                break;
            
            case TouchActionType.Released:
                if (touchDictionary.ContainsKey(id))
                {
                    touchDictionary[id].NewPoint = point;
                    touch.Process(id, point, actionType);
                    touchDictionary.Remove(id);
                }
                break;
            
            case TouchActionType.Cancelled:
                if (touchDictionary.ContainsKey(id))
                {
                    touch.Process(id, point, actionType);
                    touchDictionary.Remove(id);
                }
                break;
        }
    }
}
