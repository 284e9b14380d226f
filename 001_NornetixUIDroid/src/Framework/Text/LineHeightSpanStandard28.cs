/*
 * Line-height span that scales the font's descent in proportion and then sets the ascent, so each
 * line it covers is exactly the given height in pixels.
 */
using Android.Graphics;
using Android.Text.Style;
using Android.Widget;
using Java.Lang;

namespace Nornetix.UI.Droid.Framework.Text
{
    public class LineHeightSpanStandard28 : Java.Lang.Object, ILineHeightSpan
    {
        private readonly int height;

        public LineHeightSpanStandard28(int height)
        {
            this.height = height;
        }

        public void ChooseHeight(ICharSequence text, int start, int end, int spanstartv, int v, Paint.FontMetricsInt fm)
        {
            int size = fm.Descent - fm.Ascent;

            // Zero or negative metrics leave fm untouched.
            if (size <= 0)
            {
                return;
            }

            // With ascent -30, descent 10 and height 60, the ratio is 1.5, descent becomes 15 and
            // ascent becomes -45.
            float ratio = this.height * 1.0f / size;
            fm.Descent = (int)Math.Floor(fm.Descent * ratio + 0.5f);
            fm.Ascent = fm.Descent - this.height;
        }
    }
}
