/*
 * Wraps a video size with width and height swapped once at construction, so 1920x1080 becomes
 * 1080x1920.
 */
namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters;

public class SwapWidthAndHeightAdjustment : IVideoSize
{
    public SwapWidthAndHeightAdjustment(IVideoSize size)
    {
        Size = new global::Android.Util.Size(size.Size.Height, size.Size.Width);
    }
    
    public global::Android.Util.Size Size { get; }
}
