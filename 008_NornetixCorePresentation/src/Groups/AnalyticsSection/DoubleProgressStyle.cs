/*
 * Combines two circular progress styles, Outer and Inner, into one chart style. Both presets start
 * from CircularProgressStyle copies. The outer copy replaces the arc's Selected colour and the
 * label colour with a fixed hex colour. The inner copy keeps Green's colours and only resizes its
 * label. Because the source presets are properties, each copy starts from a fresh instance, so no
 * object is shared between results.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public record DoubleProgressStyle
{
    /// <summary>
    /// Full-size preset: both arcs keep thickness 9, with an XL outer label and an L inner label.
    /// Every access rebuilds the whole object tree.
    /// </summary>
    public static DoubleProgressStyle GreenBlue => new()
    {
        Outer = CircularProgressStyle.Green with
        {
            Arc = CircularProgressStyle.Green.Arc with
            {
                Selected = new ViewStyle
                {
                    BackgroundColor = "#395682".ToColor(),
                },
            },
            Label = CircularProgressStyle.Green.Label with
            {
                FontFamily = FontFamily.InterBlack,
                FontSize = FontSize.XL,
                TextColor = "#395682".ToColor(),
            },
        },
        Inner = CircularProgressStyle.Green with
        {
            Label = CircularProgressStyle.Green.Label with
            {
                FontFamily = FontFamily.InterBlack,
                FontSize = FontSize.L,
            },
        },
    };

    /// <summary>
    /// Outer starts from GreenSmall, which has thickness 4, but takes its Arc from Green. The arc
    /// states come out the same, because GreenSmall inherits Green's Arc. The labels shrink to S
    /// for the outer and XS for the inner.
    /// </summary>
    public static DoubleProgressStyle GreenBlueSmall => new()
    {
        Outer = CircularProgressStyle.GreenSmall with
        {
            Arc = CircularProgressStyle.Green.Arc with
            {
                Selected = new ViewStyle
                {
                    BackgroundColor = "#395682".ToColor(),
                },
            },
            Label = CircularProgressStyle.GreenSmall.Label with
            {
                FontFamily = FontFamily.InterBlack,
                FontSize = FontSize.S,
                TextColor = "#395682".ToColor(),
            }
        },
        Inner = CircularProgressStyle.GreenSmall with
        {
            Label = CircularProgressStyle.GreenSmall.Label with
            {
                FontFamily = FontFamily.InterBlack,
                FontSize = FontSize.XS,
            }
        },
        IsSmall = true,
    };
        
    public CircularProgressStyle? Outer { get; set; }

    public CircularProgressStyle? Inner { get; set; }
    
    /// <summary>
    /// Only GreenBlueSmall sets this; GreenBlue leaves it false.
    /// </summary>
    public bool IsSmall { get; set; }
}
