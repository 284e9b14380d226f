/*
 * Sets the navigation bar color from an event's background hex color; the style stays unchanged
 * when the event is null or the color does not parse.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.Core.Data.Events;

namespace Nornetix.Core.Presentation.Events
{
    public static class NavigationBarStyleExtensions
    {
        public static void UpdateFor(this NavigationBarStyle style, Event @event)
        {
            if (@event == null)
                return;

            if (Color.TryParseHtmlColorHexString(@event.BackgroundColor, out Color backgroundColor))
            {
                style.Color = backgroundColor;
            }
        }
    }
}
