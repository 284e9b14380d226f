/*
 * Describes a tracked screen view by name and dimensions. Unlike Event, Dimensions starts null, so
 * callers must assign a dictionary before adding values.
 */
using System.Collections.Generic;

namespace Nornetix.Core.Infrastructure.Analytics
{
    public class Screen
    {
        public const string ScreenViewEventName = "screen_view_m";
        public const string ScreenNameParamName = "screen_name";

        public Screen() { }

        public Screen(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public IDictionary<Dimension, string> Dimensions { get; set; }
    }
}
