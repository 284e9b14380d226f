/*
 * Reads the width and height keys of a MediaFormat once, in the constructor, and exposes them as
 * an IVideoSize. Later changes to the format are not seen.
 */
using Android.Media;
using Android.Util;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters
{
    public class SizeFromMediaFormat : IVideoSize
    {
        public SizeFromMediaFormat(MediaFormat inputFormat)
        {
            Size = new Size(
                inputFormat.GetInteger(MediaFormat.KeyWidth), 
                inputFormat.GetInteger(MediaFormat.KeyHeight));
        }

        public Size Size { get; }
    }
}
