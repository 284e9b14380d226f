/*
 * Touch phases, from entering and pressing through moving to release, exit or cancellation.
 */
namespace Nornetix.Core.Presentation.Skia.Interaction
{
    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled
    }
}
