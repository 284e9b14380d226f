// Stand-in of Android for this project: android.text.style's character spans (styles of a range of text).
using Android.Graphics;
using Android.Views;

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
        public virtual void UpdateDrawState(TextPaint tp)
        {
        }
    }

    public abstract class MetricAffectingSpan : CharacterStyle
    {
        public virtual void UpdateMeasureState(TextPaint textPaint)
        {
        }
    }

    public abstract class ClickableSpan : CharacterStyle
    {
        public abstract void OnClick(View widget);

        /// <summary>
        /// Only turns on underlining, while Android's ClickableSpan also sets the paint color to
        /// its link color.
        /// </summary>
        public override void UpdateDrawState(TextPaint ds) => ds.UnderlineText = true;
    }

    public abstract class ReplacementSpan : MetricAffectingSpan
    {
        public abstract int GetSize(Paint paint, Java.Lang.ICharSequence text, int start, int end, Paint.FontMetricsInt fm);

        public abstract void Draw(Canvas canvas, Java.Lang.ICharSequence text, int start, int end, float x, int top, int y, int bottom, Paint paint);
    }

    /// <summary>
    /// Like the concrete spans below it, this one only stores its value and changes no paint, while
    /// Android's spans apply their style, color or size.
    /// </summary>
    public class StyleSpan : MetricAffectingSpan
    {
        public StyleSpan(TypefaceStyle style) => Style = style;

        public TypefaceStyle Style { get; }
    }

    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(int color) => ForegroundColor = color;

        public int ForegroundColor { get; }
    }

    public class BackgroundColorSpan : CharacterStyle
    {
        public BackgroundColorSpan(int color) => BackgroundColor = color;

        public int BackgroundColor { get; }
    }

    public class UnderlineSpan : CharacterStyle
    {
    }

    public class StrikethroughSpan : CharacterStyle
    {
    }

    public class RelativeSizeSpan : MetricAffectingSpan
    {
        public RelativeSizeSpan(float proportion) => SizeChange = proportion;

        public float SizeChange { get; }
    }

    public class AbsoluteSizeSpan : MetricAffectingSpan
    {
        public AbsoluteSizeSpan(int size, bool dip = false)
        {
            Size = size;
            Dip = dip;
        }

        public int Size { get; }

        public bool Dip { get; }
    }

    public class TypefaceSpan : MetricAffectingSpan
    {
        public TypefaceSpan(string family) => Family = family;

        public TypefaceSpan(Typeface typeface) => Typeface = typeface;

        public string Family { get; }

        public Typeface Typeface { get; }
    }

    public class URLSpan : ClickableSpan
    {
        public URLSpan(string url) => URL = url;

        public string URL { get; }

        /// <summary>
        /// Does nothing, while Android starts an activity to view the URL.
        /// </summary>
        public override void OnClick(View widget)
        {
        }
    }
}
