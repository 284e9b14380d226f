/*
 * Replacement span that draws a drawable at its intrinsic size in place of the text it covers. The
 * drawable is centered vertically on the font's ascent-to-descent box and takes up exactly its own
 * width.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text.Style;
using Java.Lang;

namespace Nornetix.UI.Droid.Framework.Text
{
    public class IconSpan : ReplacementSpan
    {
        private readonly Drawable drawable;

        public IconSpan(Drawable drawable)
        {
            this.drawable = drawable;
        }

        public override void Draw(Canvas canvas, ICharSequence text, int start, int end, float x, int top, int y, int bottom, Paint paint)
        {
            Paint.FontMetricsInt fontMetrics = paint.GetFontMetricsInt();
            float fontAscent = y + fontMetrics.Ascent;
            float fontDescent = y + fontMetrics.Descent;
            // Example with baseline y = 40, ascent -30, descent 8 and a 20 px icon: (10 + 48 - 20)
            // / 2 places the icon's top at 19.
            int offset = (int)Math.Ceiling(((fontAscent + fontDescent - drawable.IntrinsicHeight) / 2.0f));

            drawable.SetBounds(0, 0, drawable.IntrinsicWidth, drawable.IntrinsicHeight);
            canvas.Save();
            canvas.Translate(x, offset);
            drawable.Draw(canvas);
            canvas.Restore();
        }

        public override int GetSize(Paint paint, ICharSequence text, int start, int end, Paint.FontMetricsInt fm)
        {
            return drawable.IntrinsicWidth;
        }
    }
}
