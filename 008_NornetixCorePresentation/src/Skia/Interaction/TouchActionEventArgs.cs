/*
 * Event data for one touch: an id, the action type, an integer System.Drawing point and a contact
 * flag. All are set once in the constructor and are read-only from outside.
 */
using System.Drawing;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Interaction;

public class TouchActionEventArgs : EventArgs
{
    public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact)
    {
        Id = id;
        Type = type;
        Location = location;
        IsInContact = isInContact;
    }

    public long Id { get; private set; }

    public TouchActionType Type { get; private set; }

    public Point Location { get; private set; }

    public bool IsInContact { get; private set; }
}
