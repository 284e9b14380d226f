/*
 * Adds a rotate mode to the editor, with Left and Right actions that rotate counterclockwise and
 * clockwise.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl;
using System.Collections.Generic;


namespace Nornetix.Core.Presentation.Cases.PostNewCase.ImageEditorControl.ImageEditorFeatures
{
    public class RotateFeature : IImageEditorFeature
    {
        public ImageEditor.Operation Operation { get; } = ImageEditor.Operation.Rotate;
        public IEnumerable<TextButtonViewModel> Actions { get; } = new List<TextButtonViewModel>();
        public string Title { get; } = "Rotate";

        public RotateFeature(ImageEditor editor)
        {
            Actions = new List<TextButtonViewModel>
            {
                new TextButtonViewModel("Left", editor.RotateCounterClockwise),
                new TextButtonViewModel("Right", editor.RotateClockwise)
            };
        }

        /// <summary>
        /// Has no setter or initializer, so it stays false and the collection adds no Undo button
        /// for rotation.
        /// </summary>
        public bool CanUndo { get; }
    }
}
