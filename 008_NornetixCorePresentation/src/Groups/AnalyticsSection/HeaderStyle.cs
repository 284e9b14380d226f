/*
 * Holds preset looks for section headers, each a background plus a title label style. Default uses
 * a bold medium title, PassMenuHeader the same box with no weight given, and PeriodDetailsHeader a
 * darker box with a smaller font.
 */
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public record HeaderStyle
{
    /// <summary>
    /// Each preset is one shared static instance with settable properties, so setting a property on
    /// a preset changes it for every header that uses it.
    /// </summary>
    public static readonly HeaderStyle Default = new()
    {
        Background = ViewStyle.Box,
        Title = new LabelStyle
        {
            Weight = Weight.Bold,
            FontSize = FontSize.M,
            TextColor = ColorGuide.Black
        }
    };

    public static readonly HeaderStyle PassMenuHeader = new()
    {
        Background = ViewStyle.Box,
        Title = new LabelStyle
        {
            FontSize = FontSize.M,
            TextColor = ColorGuide.Black
        }
    };

    public static readonly HeaderStyle PeriodDetailsHeader = new()
    {
        Background = ViewStyle.BoxDark,
        Title = new LabelStyle
        {
            FontSize = FontSize.S,
            TextColor = ColorGuide.Black
        }
    };

    public ViewStyle Background { get; set; }
    public LabelStyle Title { get; set; }
}
