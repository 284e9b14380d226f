/*
 * Formats a Size as bracketed text with a semicolon separator, so 1280x720 renders as
 * "[1280;720]".
 */
using Android.Util;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.OutputVideoFormat.FormatParameters
{
    public class SizeFormattedString
    {
        private readonly Size rect;

        public SizeFormattedString(Size rect)
        {
            this.rect = rect;
        }

        public override string ToString()
        {
            return $"[{rect.Width};{rect.Height}]";
        }
    }
}
