using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

/// <summary>
/// Look of an attached image or video: the preview on the content picker's background, and its
/// title and description lines.
/// </summary>
public record UploadedAttachmentStyle
{
    public static readonly UploadedAttachmentStyle Default = new();

    public ViewStyle Image { get; set; } = ViewStyle.ContentPicker;

    public LabelStyle Title { get; set; } = new()
    {
        TextColor = Color.FromHexString("#333333"),
        FontSize = 15,
    };
}
