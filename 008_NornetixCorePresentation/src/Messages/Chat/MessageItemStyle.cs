/*
 * Defines two preset label styles for chat bubbles, one for the signed-in user's messages and one
 * for other users, which differ only in bubble background color.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Messages.Chat;

public record MessageItemStyle
{
    public static MessageItemStyle Author { get; } = new() {
        Message = {
            BackgroundColor = "#efeff4".ToColor(),
            FontSize = FontSize.M,
            TextColor = ColorGuide.Black,
            AdjustFontAutomatically = true,
        },
        Time = {
            FontSize = 12,
            TextColor = ColorGuide.Gray,
        }
    };
    
    public static MessageItemStyle AnotherUser { get; } = new() {
        Message = {
            BackgroundColor = "#e0eafb".ToColor(),
            FontSize = FontSize.M,
            TextColor = ColorGuide.Black,
            AdjustFontAutomatically = true,
        },
        Time = {
            FontSize = 12,
            TextColor = ColorGuide.Gray,
        }
    };
    
    /// <summary>
    /// Both properties start as new instances because the presets above use nested initializers
    /// that set values on the existing objects; without them those initializers would hit a null.
    /// </summary>
    public LabelStyle Message { get; set; } = new();
    
    public LabelStyle Time { get; set; } = new();
}
