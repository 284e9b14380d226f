/*
 * Describes the gray-out tool for the video editor: GrayOut operation, undoable, titled "Gray
 * Out".
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.VideoEditorControl.Features
{
    public class GrayOutFeature : IVideoEditorFeature
    {
        public VideoEditor.Operation Operation { get; } = VideoEditor.Operation.GrayOut;

        /// <summary>
        /// Empty, so this feature offers no extra action buttons.
        /// </summary>
        public IEnumerable<TextButtonViewModel> Actions { get; } = new List<TextButtonViewModel>();

        public bool CanUndo { get; } = true;

        public string Title { get; } = "Gray Out";
    }
}
