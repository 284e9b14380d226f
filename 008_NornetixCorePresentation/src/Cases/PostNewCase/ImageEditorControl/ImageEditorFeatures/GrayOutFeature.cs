/*
 * Describes the gray-out tool to the image editor as fixed values: the GrayOut operation, no extra
 * action buttons, undo allowed, and the title "Gray Out".
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.ImageEditorFeatures;

public class GrayOutFeature : IImageEditorFeature
{
    public ImageEditor.Operation Operation { get; } = ImageEditor.Operation.GrayOut;
    public IEnumerable<TextButtonViewModel> Actions { get; } = new List<TextButtonViewModel>();
    public bool CanUndo { get; } = true;
    public string Title { get; } = "Gray Out";
}
