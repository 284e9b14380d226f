/*
 * Reorders another IVideoSize so the smaller side is the width: 1920x1080 becomes 1080x1920, while
 * portrait or square sizes pass through unchanged.
 */
using Android.Util;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters
{
    public class SizeWhenLowestValueConsideredWidth : IVideoSize
    {
        public SizeWhenLowestValueConsideredWidth(IVideoSize size)
        {
            if (size.Size.Width > size.Size.Height) {
                Size = new Size(size.Size.Height, size.Size.Width);
            } else {
				Size = size.Size;
			}
        }

        public Size Size { get; }
    }
}
