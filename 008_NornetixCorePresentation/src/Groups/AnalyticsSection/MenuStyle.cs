/*
 * Defines how a menu item looks when it is normal and when it is selected, with two presets that
 * callers pick between. Default marks selection by weight, colour and a border. AppleStyle gives a
 * bordered, segment-like look in which the selected item is filled.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public record MenuStyle : SelectableItemStyle<LabelStyle>
{
    /// <summary>
    /// The new keyword hides the base Default. Being expression-bodied, it builds a fresh instance
    /// on each read, so a caller can change the returned style without affecting other callers.
    /// </summary>
    public new static MenuStyle Default => new()
    {
        Normal = new LabelStyle
        {
            FontSize = FontSize.S,
            Weight = Weight.Light,
            TextColor = ColorGuide.Gray,
            BackgroundColor = ColorGuide.Clear,
            BorderColor = ColorGuide.Black,
            BorderWidth = 0,
        },
        Selected = new LabelStyle
        {
            FontSize = FontSize.S,
            Weight = Weight.Bold,
            TextColor = ColorGuide.Black,
            BackgroundColor = ColorGuide.Clear,
            BorderColor = ColorGuide.Black,
            BorderWidth = 1,
        }
    };

    /// <summary>
    /// Both states keep a one-unit DarkDirtyBlue border; selection inverts the colours to white
    /// text on a DarkDirtyBlue fill, and the weight stays light.
    /// </summary>
    public static MenuStyle AppleStyle => new()
    {
        Normal = new LabelStyle
        {
            FontSize = FontSize.S,
            Weight = Weight.Light,
            TextColor = ColorGuide.DarkDirtyBlue,
            BackgroundColor = ColorGuide.Clear,
            BorderColor = ColorGuide.DarkDirtyBlue,
            BorderWidth = 1,
        },
        Selected = new LabelStyle
        {
            FontSize = FontSize.S,
            Weight = Weight.Light,
            TextColor = ColorGuide.White,
            BackgroundColor = ColorGuide.DarkDirtyBlue,
            BorderColor = ColorGuide.DarkDirtyBlue,
            BorderWidth = 1,
        }
    };
}
