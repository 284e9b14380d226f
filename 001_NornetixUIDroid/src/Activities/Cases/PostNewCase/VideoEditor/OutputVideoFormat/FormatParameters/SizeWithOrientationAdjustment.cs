/*
 * Orients another IVideoSize using the input MediaFormat, computed once in the constructor.
 */
using Android.Media;
using Android.Util;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters
{
    public class SizeWithOrientationAdjustment : IVideoSize
    {
        public SizeWithOrientationAdjustment(IVideoSize size, MediaFormat inputFormat)
        {
            var orientation = new VideoOrientation(inputFormat);
            // If VideoOrientation reports portrait, the size is kept as is. Otherwise width and
            // height swap, so 1080x1920 becomes 1920x1080.
            if (orientation.Portrait) 
            {
				Size = size.Size;
            } 
			else 
            {
                Size = new Size(size.Size.Height, size.Size.Width);
            }
        }

        public Size Size { get; }
    }
}
