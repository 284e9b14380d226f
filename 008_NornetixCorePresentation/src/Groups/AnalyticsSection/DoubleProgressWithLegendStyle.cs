/*
 * Bundles a double progress chart with its title, detail label and legend, in a full-size and a
 * small preset. Each preset takes its legend colours from a chart preset through
 * DoubleProgressLegendStyle.Default.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public record DoubleProgressWithLegendStyle
{
    /// <summary>
    /// GreenBlue is read twice, so the legend colours come from a different instance than Chart.
    /// Setting a new label colour on Chart later does not change Legend.
    /// </summary>
    public static DoubleProgressWithLegendStyle Default => new()
    {
        Title = new LabelStyle
        {
            FontSize = FontSize.M,
            TextColor = ColorGuide.Black,
        },
        Chart = DoubleProgressStyle.GreenBlue,
        Legend = DoubleProgressLegendStyle.Default(DoubleProgressStyle.GreenBlue),
        Details = new LabelStyle
        {
            FontSize = FontSize.M,
            TextColor = "#22229c".ToColor(),
        }
    };

    /// <summary>
    /// The small counterpart of Default, with an XS gray title and S details. The legend takes its
    /// colours from the GreenBlueSmall chart preset.
    /// </summary>
    public static DoubleProgressWithLegendStyle DefaultSmall => new()
    {
        Title = new LabelStyle
        {
            FontSize = FontSize.XS,
            TextColor = ColorGuide.Gray,
        },
        Chart = DoubleProgressStyle.GreenBlueSmall,
        Legend = DoubleProgressLegendStyle.Default(DoubleProgressStyle.GreenBlueSmall),
        Details = new LabelStyle
        {
            FontSize = FontSize.S,
            TextColor = "#22229c".ToColor(),
        }
    };
    
    public LabelStyle? Title { get; set; }
    
    public LabelStyle? Details { get; set; }

    public DoubleProgressStyle? Chart { get; set; }

    public DoubleProgressLegendStyle? Legend { get; set; }
}
