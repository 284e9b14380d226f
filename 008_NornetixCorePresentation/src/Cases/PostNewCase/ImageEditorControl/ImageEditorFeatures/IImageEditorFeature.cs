/*
 * Image editor feature with a title, its ImageEditor.Operation, its action buttons and a CanUndo
 * flag.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.ImageEditorFeatures;

using System.Collections.Generic;

public interface IImageEditorFeature
{
    string Title { get; }
    ImageEditor.Operation Operation { get; }
    IEnumerable<TextButtonViewModel> Actions { get; }
    bool CanUndo { get; }
}
