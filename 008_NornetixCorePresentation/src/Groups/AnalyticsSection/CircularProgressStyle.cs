/*
 * Describes a circular progress view: its background, two arc states (Normal and Selected), a
 * label and an arc thickness. Green is the full-size preset. GreenSmall is built from it by
 * thinning the arc and shrinking the label.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public record CircularProgressStyle : ViewStyle
{
    /// <summary>
    /// This property is expression-bodied, so every access builds a new instance that callers can
    /// change or copy on its own. The arc's Normal state is gray and its Selected state is green.
    /// </summary>
    public static CircularProgressStyle Green =>
        new()
        {
            BackgroundColor = ColorGuide.White,
            Arc = new SelectableItemStyle<ViewStyle>
            {
                Normal = new ViewStyle
                {
                    BackgroundColor = AnalyticsColors.Gray,
                },
                Selected = new ViewStyle
                {
                    BackgroundColor = AnalyticsColors.Green,
                },
            },
            Label = new LabelStyle
            {
                FontFamily = FontFamily.InterBlack,
                FontSize = FontSize.XL,
                TextColor = AnalyticsColors.Green,
                Weight = Weight.Bold,
            },
            ArcThickness = 9,
        };

    /// <summary>
    /// Each read of Green returns a separate instance. The copy keeps Green's white background, its
    /// arc states, its label colour and its bold weight. It changes only the thickness, from 9 to
    /// 4, and the label size, from XL to M.
    /// </summary>
    public static CircularProgressStyle GreenSmall =>
        Green with
        {
            ArcThickness = 4,
            Label = Green.Label with
            {
                FontFamily = FontFamily.InterBlack,
                FontSize = FontSize.M,
            },
        };
    
    public SelectableItemStyle<ViewStyle>? Arc { get; set; }

    public LabelStyle? Label { get; set; }

    /// <summary>
    /// The presets use 9 for Green and 4 for GreenSmall.
    /// </summary>
    public int ArcThickness { get; set; }
}
