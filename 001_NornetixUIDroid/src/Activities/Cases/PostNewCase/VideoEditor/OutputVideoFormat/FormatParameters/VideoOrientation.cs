using Android.Media;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters
{
    /// <summary>
    /// Whether the video shows taller than wide, its stored size turned by its rotation.
    /// </summary>
    public class VideoOrientation
    {
        public VideoOrientation(MediaFormat inputFormat)
        {
            var size = new SizeFromMediaFormat(inputFormat).Size;
            var rotation = inputFormat.ContainsKey(MediaFormat.KeyRotation) ? inputFormat.GetInteger(MediaFormat.KeyRotation) : 0;

            Portrait = rotation % 180 == 0 ? size.Height > size.Width : size.Width > size.Height;
        }

        public bool Portrait { get; }
    }
}
