/*
 * Styles the legend of a double progress chart: one colour each for the outer and inner progress,
 * plus a label style.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public record DoubleProgressLegendStyle
{
    public Color Outer { get; set; }
    
    public Color Inner { get; set; }

    public LabelStyle? Label { get; set; }

    /// <summary>
    /// Copies the outer and inner label text colours of the given chart, so the legend matches it.
    /// inherited.Outer, inherited.Inner and both their Labels must be non-null, or this throws a
    /// NullReferenceException.
    /// </summary>
    public static DoubleProgressLegendStyle Default(DoubleProgressStyle inherited) => new()
    {
        Outer = inherited.Outer!.Label!.TextColor,
        Inner = inherited.Inner!.Label!.TextColor,
        Label = new LabelStyle
        {
            TextColor = ColorGuide.Black,
            FontSize = FontSize.M,
        },
    };
}
