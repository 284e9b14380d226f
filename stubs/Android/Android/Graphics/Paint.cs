// Stand-in of Android for this project: android.graphics.Paint, how to draw (colour, stroke, text
// size, typeface). Text is measured as a fixed fraction of the text size per character.
namespace Android.Graphics
{
    public partial class Paint : Java.Lang.Object
    {
        public Paint()
        {
        }

        public Paint(PaintFlags flags) => Flags = flags;

        /// <summary>
        /// Style, TextAlign and ColorFilter are not copied and keep their defaults, while Android's
        /// copy constructor copies every setting.
        /// </summary>
        public Paint(Paint paint)
        {
            Flags = paint.Flags;
            Color = paint.Color;
            StrokeWidth = paint.StrokeWidth;
            TextSize = paint.TextSize;
            Typeface = paint.Typeface;
        }

        public PaintFlags Flags { get; set; }

        public Color Color { get; set; } = Color.Black;

        public int Alpha { get => Color.A; set => Color = Color.Argb(value, Color.R, Color.G, Color.B); }

        public float StrokeWidth { get; set; }

        public float TextSize { get; set; } = 12f;

        public Typeface Typeface { get; private set; }

        public Style PaintStyle { get; private set; } = Style.Fill;

        public bool AntiAlias { get => Flags.HasFlag(PaintFlags.AntiAlias); set => Flags = value ? Flags | PaintFlags.AntiAlias : Flags & ~PaintFlags.AntiAlias; }

        public Align TextAlign { get; set; } = Align.Left;

        public ColorFilter ColorFilter { get; private set; }

        public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;

        public void SetStyle(Style style) => PaintStyle = style;

        public ColorFilter SetColorFilter(ColorFilter filter) => ColorFilter = filter;

        public void SetARGB(int a, int r, int g, int b) => Color = Color.Argb(a, r, g, b);

        /// <summary>
        /// Each character counts as half the text size, so "abc" at the default 12 measures 18,
        /// while Android measures the real glyphs. A null text gives 0 here, while Android throws.
        /// </summary>
        public float MeasureText(string text) => (text?.Length ?? 0) * TextSize * 0.5f;

        public float MeasureText(Java.Lang.ICharSequence text, int start, int end) => (end - start) * TextSize * 0.5f;

        public void GetTextBounds(string text, int start, int end, Rect bounds) => bounds.Set(0, (int)-TextSize, (int)MeasureText(text.Substring(start, end - start)), 0);

        public FontMetricsInt GetFontMetricsInt() => new FontMetricsInt
        {
            Top = (int)(-TextSize * 1.05f), Ascent = (int)-TextSize, Descent = (int)(TextSize * 0.25f), Bottom = (int)(TextSize * 0.3f),
        };

        public FontMetrics GetFontMetrics() => new FontMetrics
        {
            Top = -TextSize * 1.05f, Ascent = -TextSize, Descent = TextSize * 0.25f, Bottom = TextSize * 0.3f,
        };

        public class FontMetricsInt : Java.Lang.Object
        {
            public int Top { get; set; }

            public int Ascent { get; set; }

            public int Descent { get; set; }

            public int Bottom { get; set; }

            public int Leading { get; set; }
        }

        public class FontMetrics : Java.Lang.Object
        {
            public float Top { get; set; }

            public float Ascent { get; set; }

            public float Descent { get; set; }

            public float Bottom { get; set; }

            public float Leading { get; set; }
        }

        public enum Style
        {
            Fill = 0,
            Stroke = 1,
            FillAndStroke = 2,
        }

        public enum Align
        {
            Left = 0,
            Center = 1,
            Right = 2,
        }

        public enum Cap
        {
            Butt = 0,
            Round = 1,
            Square = 2,
        }
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        FilterBitmap = 2,
        Dither = 4,
        UnderlineText = 8,
        StrikeThruText = 16,
        FakeBoldText = 32,
    }
}
