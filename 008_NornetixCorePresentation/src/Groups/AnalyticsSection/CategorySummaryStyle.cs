/*
 * Holds the title label style and progress style for a category summary, with one ready-made
 * preset.
 */
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public record CategorySummaryStyle
{
    /// <summary>
    /// This is a static readonly field, so every reader shares this one instance. The presets in
    /// the other files are properties that build a new object on each access.
    /// </summary>
    public static readonly CategorySummaryStyle Default = new()
    {
        Title = new LabelStyle
        {
            FontSize = FontSize.S,
            TextColor = ColorGuide.Black,
            Weight = Weight.Bold,
        },
        Progress = ProgressStyle.GreenSmall,
    };
    
    public LabelStyle? Title { get; set; }
    
    public ProgressStyle? Progress { get; set; }
}
