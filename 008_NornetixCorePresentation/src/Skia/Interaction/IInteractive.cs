/*
 * Receives touches as TouchActionEventArgs.
 */
namespace Nornetix.Core.Presentation.Skia.Interaction
{
    public interface IInteractive
    {
        void OnTouch(TouchActionEventArgs args);
    }
}
