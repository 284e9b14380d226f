/*
 * Turns the float width and height of an IRect into an integer IVideoSize once, at construction.
 * The casts truncate, so 1279.8 becomes 1279.
 */
using Android.Util;
using Nornetix.Core.Presentation.Skia.Math;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters
{
    public class SizeFromRect : IVideoSize
    {
        public SizeFromRect(IRect rect)
        {
            Size = new Size((int)rect.Rect.Width, (int)rect.Rect.Height);
        }

        public Size Size { get; }
    }
}
