using Android.Util;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters
{
    /// <summary>
    /// A video frame size in pixels.
    /// </summary>
    public interface IVideoSize
    {
        Size Size { get; }
    }
}
