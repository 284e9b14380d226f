/*
 * Style settings for the image editor, with a default semi-transparent, near-black background.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl;

public record ImageEditorStyle
{
    public static readonly ImageEditorStyle Default = new()
    {
        BackgroundColor = new SKColor(2, 2, 4, 201)
    };
    
    public SKColor BackgroundColor;
}
