/*
 * Holds a tracked event's name, often one of the constants, and its dimension values. Dimensions
 * starts empty, so callers can add to it right away.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Infrastructure.Analytics
{
    public class Event
    {
        public const string OpenAppLink = "open_app_link";
        public const string Impression = "impression_m";
        public const string Click = "click_m";

        public string Name { get; set; }

        public IDictionary<Dimension, string> Dimensions { get; set; } = new Dictionary<Dimension, string>();
    }
}
