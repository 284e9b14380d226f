/*
 * Styles a picker with gallery, camera and files buttons over a light background.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

public record PickerV2Style : ViewStyle
{
    /// <summary>
    /// The three button styles live in readonly fields behind get-only properties. Default's nested
    /// initializers such as Gallery = { ... } therefore set values on these existing objects rather
    /// than replacing them.
    /// </summary>
    private readonly ButtonWithImageStyle _gallery = new();
    private readonly ButtonWithImageStyle _camera = new();
    private readonly ButtonWithImageStyle _files = new();

    /// <summary>
    /// Each button gets matching tint and font colours, and all three use font size 13.
    /// </summary>
    public static readonly PickerV2Style Default = new()
    {
        BackgroundColor = "#EFEFF4".ToColor(),
        Gallery = { TintColor = "#4571A7".ToColor(), FontColor = "#4571A7".ToColor(), FontSize = 13 },
        Camera = { TintColor = "#2D9CDB".ToColor(), FontColor = "#2D9CDB".ToColor(), FontSize = 13 },
        Files = { TintColor = "#9E3C61".ToColor(), FontColor = "#9E3C61".ToColor(), FontSize = 13 }
    };

    public ButtonWithImageStyle Gallery => _gallery;

    public ButtonWithImageStyle Camera => _camera;

    public ButtonWithImageStyle Files => _files;
}
