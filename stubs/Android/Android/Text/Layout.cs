// Stand-in of Android for this project: android.text.Layout, text set in lines. Lines break at
// '\n' only and a character is half the text size wide.
using Android.Graphics;
using Java.Lang;

namespace Android.Text
{
    public abstract class Layout : Java.Lang.Object
    {
        readonly string[] lines;

        protected Layout(ICharSequence text, TextPaint paint, int width, Alignment align, float spacingMult, float spacingAdd)
        {
            TextFormatted = text;
            Paint = paint;
            Width = width;
            lines = (text?.ToString() ?? string.Empty).Split('\n');
        }

        public ICharSequence TextFormatted { get; }

        public TextPaint Paint { get; }

        public int Width { get; }

        public int LineCount => lines.Length;

        /// <summary>
        /// Lines are 1.2 times the text size, rounded up (12 * 1.2 gives 15 with no paint), and
        /// spacingMult and spacingAdd are ignored; Android's line height comes from font metrics
        /// and those spacings.
        /// </summary>
        int LineHeight => (int)System.Math.Ceiling((Paint?.TextSize ?? 12f) * 1.2f);

        public int Height => LineCount * LineHeight;

        public static float GetDesiredWidth(ICharSequence source, TextPaint paint)
            => (source?.ToString() ?? string.Empty).Split('\n').Max(l => paint.MeasureText(l));

        public int GetLineForVertical(int vertical) => System.Math.Clamp(vertical / System.Math.Max(1, LineHeight), 0, LineCount - 1);

        public int GetLineTop(int line) => line * LineHeight;

        public int GetLineBottom(int line) => (line + 1) * LineHeight;

        public float GetLineLeft(int line) => 0;

        public float GetLineRight(int line) => Paint.MeasureText(lines[line]);

        public float GetLineWidth(int line) => GetLineRight(line);

        public int GetLineStart(int line) => lines.Take(line).Sum(l => l.Length + 1);

        public int GetLineEnd(int line) => GetLineStart(line) + lines[line].Length + (line < LineCount - 1 ? 1 : 0);

        public int GetOffsetForHorizontal(int line, float horiz)
            => GetLineStart(line) + System.Math.Clamp((int)(horiz / System.Math.Max(1f, Paint.TextSize * 0.5f)), 0, lines[line].Length);

        public int GetEllipsisCount(int line) => 0;

        /// <summary>
        /// Draws nothing here; Android paints the text onto the canvas.
        /// </summary>
        public void Draw(Canvas canvas)
        {
        }

        public enum Alignment
        {
            AlignNormal = 0,
            AlignOpposite = 1,
            AlignCenter = 2,
        }
    }

    public class StaticLayout : Layout
    {
        public StaticLayout(ICharSequence source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
            : base(source, paint, width, align, spacingmult, spacingadd)
        {
        }
    }
}
