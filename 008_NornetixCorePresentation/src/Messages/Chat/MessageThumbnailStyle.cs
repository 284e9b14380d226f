/*
 * Thumbnail style: a white view with a 1-unit light-gray border for Type and the loader-title
 * label style for Etc.
 */
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Messages.Chat;

public record MessageThumbnailStyle
{
    /// <summary>
    /// One shared instance whose properties are settable, so any change to it is seen everywhere it
    /// is used.
    /// </summary>
    public static MessageThumbnailStyle Default { get; } = new()
    {
        Type = new ViewStyle
        {
            BackgroundColor = ColorGuide.White,
            BorderColor = ColorGuide.LightGray,
            BorderWidth = 1,
        },
        Etc = LabelStyle.LoaderTitle,
    };

    public ViewStyle Type { get; set; } = new();
    public LabelStyle Etc { get; set; } = new();
}
