/*
 * Video editor feature with a title, its VideoEditor.Operation, its action buttons and a CanUndo
 * flag.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.VideoEditorControl;

using System.Collections.Generic;

public interface IVideoEditorFeature
{
    string Title { get; }
    VideoEditor.Operation Operation { get; }
    IEnumerable<TextButtonViewModel> Actions { get; }
    bool CanUndo { get; }
}
