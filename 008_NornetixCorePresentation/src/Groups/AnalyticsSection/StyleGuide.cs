/*
 * Style constants for the analytics section: a palette of colors parsed from hex strings, plus
 * default style records for the resident item and the analytics header labels. Each Default is one
 * shared static instance with settable properties. To get a variant, copy it with a
 * with-expression; assigning to Default's properties changes them for every user.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Common.Styles;
using LabelStyle = Nornetix.Core.Presentation.Common.Styles.LabelStyle;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

/// <summary>
/// Each color is parsed once, when the class is first used, and the same value is returned on every
/// read.
/// </summary>
public static class AnalyticsColors
{
    public static Color SectionBackground { get; } = "#F9F9F9".ToColor();

    public static Color DarkSectionBackground { get; } = "#eaeaea".ToColor();

    public static Color Border { get; } = "#ececec".ToColor();

    public static Color Green { get; } = "#78C870".ToColor();

    public static Color Gray { get; } = "#DEDEDE".ToColor();
}

public record SymeraAIResidentItemStyle
{
    /// <summary>
    /// Reuses the shared info, progress and label-with-value presets and defines only the two
    /// progress labels inline.
    /// </summary>
    public static readonly SymeraAIResidentItemStyle Default = new()
    {
        Info = ResidentInfoStyle.Default,
        Progress = ProgressStyle.GreenSmall,
        ProgressTime = new LabelStyle
        {
            FontSize = FontSize.M,
            TextColor = ColorGuide.Black,
            Weight = Weight.Bold
        },
        ProgressTitle = new LabelStyle
        {
            FontSize = FontSize.S,
            TextColor = ColorGuide.Black
        },
        Target = LabelWithValueStyle.SmallRed,
        Completed = LabelWithValueStyle.SmallBlue
    };

    public LabelWithValueStyle Completed { get; set; }

    public LabelWithValueStyle Target { get; set; }

    public ResidentInfoStyle Info { get; set; }

    public ProgressStyle Progress { get; set; }

    public LabelStyle ProgressTime { get; set; }

    public LabelStyle ProgressTitle { get; set; }
}

public record SymeraAnalyticsStyle
{
    /// <summary>
    /// Only the average and pass titles are styled here.
    /// </summary>
    public static readonly SymeraAnalyticsStyle Default = new()
    {
        AverageTitle = new LabelStyle
        {
            FontSize = FontSize.S,
            TextColor = "#878787".ToColor()
        },
        PassTitle = new LabelStyle
        {
            FontSize = FontSize.XL,
            TextColor = ColorGuide.Black,
            Weight = Weight.Bold
        }
    };

    public LabelStyle AverageTitle { get; set; }

    public LabelStyle PassTitle { get; set; }
}
