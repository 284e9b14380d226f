using Android.Media;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat
{
    /// <summary>
    /// The format an encoder is configured with.
    /// </summary>
    public interface IOutputFormat
    {
        MediaFormat Format { get; }
    }
}
