/*
 * Describes the crop tool for the video editor: Crop operation, undoable, titled "Crop".
 */
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.VideoEditorControl.Features
{
    public class CropFeature : IVideoEditorFeature
    {
        public VideoEditor.Operation Operation { get; } = VideoEditor.Operation.Crop;

        /// <summary>
        /// Empty, so this feature offers no extra action buttons.
        /// </summary>
        public IEnumerable<TextButtonViewModel> Actions { get; } = new List<TextButtonViewModel>();

        public bool CanUndo { get; } = true;

        public string Title { get; } = "Crop";
    }
}
