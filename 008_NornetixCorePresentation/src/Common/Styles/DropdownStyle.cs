/*
 * Adds one dropdown preset whose background uses the same inline hex string as LabelStyle.TagDark.
 */
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Common.Styles
{
    public record DropdownStyle : ViewStyle
    {
        public static DropdownStyle TagDark { get; } = new()
        {
            BackgroundColor = "#EFEFEF".ToColor()
        };
    }
}
