/*
 * Describes the crop tool to the image editor as fixed values: the Crop operation, no extra action
 * buttons, undo allowed, and the title "Crop".
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.ImageEditorFeatures;

public class CropFeature : IImageEditorFeature
{
    public ImageEditor.Operation Operation { get; } = ImageEditor.Operation.Crop;
    public IEnumerable<TextButtonViewModel> Actions { get; } = new List<TextButtonViewModel>();
    public bool CanUndo { get; } = true;
    public string Title { get; } = "Crop";
}
