using Nornetix.Core.Presentation.Skia.Math;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters;
using SkiaSharp;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Features
{
    /// <summary>
    /// The edits the video editor offers. A crop encodes at the size of its rectangle; a gray-out
    /// keeps the video's size.
    /// </summary>
    public static class VideoEditorFeatures
    {
        public static VideoEditing Crop(EditVideoOperation operation, IRect rect)
        {
            return new VideoEditing(operation, input => new EnsureEvenSize(new SizeFromRect(rect)));
        }

        public static VideoEditing GrayOut(EditVideoOperation operation, params IRect[] rects)
        {
            return new VideoEditing(operation, input => new SizeFromMediaFormat(input));
        }

        /// <summary>
        /// One box, vertically from..till and horizontally start..end, in either order.
        /// </summary>
        public static VideoEditing GrayOut(EditVideoOperation operation, float from, float till, float start, float end)
        {
            return GrayOut(operation, new PredefinedRect(new SKRect(start, from, end, till).Standardized));
        }
    }
}
