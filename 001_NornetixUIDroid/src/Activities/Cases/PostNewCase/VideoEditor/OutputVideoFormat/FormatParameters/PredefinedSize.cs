/*
 * Wraps a Size that is already known as an IVideoSize and returns it unchanged.
 */
using Android.Util;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters
{
    public class PredefinedSize : IVideoSize
    {
        public PredefinedSize(Size size) 
        {
            Size = size;
        }

        public Size Size { get; }
    }
}
