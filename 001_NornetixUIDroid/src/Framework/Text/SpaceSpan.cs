/*
 * Replacement span that reserves a fixed width in pixels and draws nothing, leaving blank space in
 * place of the text it covers.
 */
using Android.Graphics;
using Android.Text.Style;
using Java.Lang;

namespace Nornetix.UI.Droid.Framework.Text
{
    public class SpaceSpan : ReplacementSpan
    {
        public SpaceSpan(int width)
        {
            Width = width;
        }

        public int Width { get; }

        /// <summary>
        /// Nothing is drawn; the gap comes from GetSize alone.
        /// </summary>
        public override void Draw(Canvas canvas, ICharSequence text, int start, int end, float x, int top, int y, int bottom, Paint paint)
        {
        }

        public override int GetSize(Paint paint, ICharSequence text, int start, int end, Paint.FontMetricsInt fm)
        {
            return Width;
        }
    }
}
