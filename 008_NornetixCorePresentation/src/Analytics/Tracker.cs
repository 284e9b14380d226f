/*
 * Forwards screens and events to an analytics engine after dropping any with no name and
 * rebuilding their dimensions. Each tracked item is a new copy, so the caller's Screen or Event
 * and its dictionary stay unchanged. The copy adds the current site id and, when a user is signed
 * in, that user's id from the global session.
 */
using System.Collections.Generic;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.Analytics
{
    public class Tracker : ITracker
    {
        private readonly IEngine _engine;

        public Tracker(IEngine engine)
        {
            _engine = engine;
        }

        public void TrackScreen(Screen screen)
        {
            if (string.IsNullOrEmpty(screen?.Name)) {
                return;
            }
            
            var target = new Screen
            {
                Name = screen.Name,
                Dimensions = BuildDimensions(screen.Dimensions)
            };

            _engine.Track(target);
        }

        public void TrackEvent(Event evt)
        {
            if (string.IsNullOrEmpty(evt?.Name)) {
                return;
            }
            
            var target = new Event
            {
                Name = evt.Name,
                Dimensions = BuildDimensions(evt.Dimensions),
            };

            _engine.Track(target);
        }

        /// <summary>
        /// Caller-supplied Site values are always overwritten, with null when no site is loaded.
        /// UserId is overwritten only when a user exists and otherwise keeps any caller value.
        /// </summary>
        private static Dictionary<Dimension, string> BuildDimensions(IDictionary<Dimension, string> dimensions)
        {
            Dictionary<Dimension, string> values = dimensions != null
                ? new Dictionary<Dimension, string>(dimensions)
                : new Dictionary<Dimension, string>();

            values[Dimension.Site] = Session.Site?.SiteId;

            BusinessLogic.Account.User user = Session.User;
            if (user is not null) {
                values[Dimension.UserId] = user.Id;
            }

            return values;
        }
    }
}
