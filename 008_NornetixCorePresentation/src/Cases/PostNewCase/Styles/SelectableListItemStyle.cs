/*
 * Gives a list row a normal look and a selected look through one Default instance that is created
 * once.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

public class SelectableListItemStyle
{
    /// <summary>
    /// Item is get-only, so this block fills its existing pair. The selected row is filled with the
    /// color the normal row uses for its border, and its border width goes from 1 to 2 with a color
    /// of its own.
    /// </summary>
    public static SelectableListItemStyle Default { get; } = new SelectableListItemStyle()
    {
        Item =
        {
            Normal = new LabelStyle
            {
                TextColor = "#333333".ToColor(),
                FontSize = 15,
                BackgroundColor = ColorGuide.Clear,
                BorderWidth = 1,
                BorderColor = "#E0EAFB".ToColor()
            },
            Selected = new LabelStyle
            {
                TextColor = "#333333".ToColor(),
                FontSize = 15,
                BackgroundColor = "#E0EAFB".ToColor(),
                BorderWidth = 2,
                BorderColor = "#4571A7".ToColor()
            },
        }
    };
    public SelectableItemStyle<LabelStyle> Item { get; } = new SelectableItemStyle<LabelStyle>();
}
