/*
 * Groups a label style with separate on and off box styles for a checkbox, plus one shared
 * default.
 */
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Colors;

using ColorOfNet = System.Drawing.Color;

namespace Nornetix.Core.Presentation.Common.Styles
{
    public record CheckboxStyle : ViewStyle
    {
        public LabelStyle Label { get; } = new();

        public ViewStyle On { get; } = new();

        public ViewStyle Off { get; } = new();

        /// <summary>
        /// The nested initializers set properties on the Label, On and Off instances the getters
        /// already created rather than replacing them, since those properties have no setter.
        /// </summary>
        public static CheckboxStyle Default { get; } = new()
        {
            Label =
            {
                FontSize = 15,
                TextColor = "#333333".ToColor(),
            },
            On =
            {
                BackgroundColor = ColorGuide.DarkBlue,
                BorderWidth = 0
            },
            Off =
            {
                BackgroundColor = ColorGuide.White,
                BorderWidth = 1,
                BorderColor = ColorGuide.Gray
            }
        };
    }
}
