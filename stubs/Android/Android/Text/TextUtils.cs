// Stand-in of Android for this project: android.text.TextUtils.
using Java.Lang;

namespace Android.Text
{
    public static class TextUtils
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);

        public static bool IsEmpty(ICharSequence str) => str == null || str.Length() == 0;

        public static string Join(string delimiter, IEnumerable<object> tokens) => string.Join(delimiter, tokens);

        // Cuts the text to what fits in avail (at half the text size a character) and ends it with '…'.
        public static ICharSequence EllipsizeFormatted(ICharSequence text, TextPaint p, float avail, TruncateAt where)
        {
            var s = text?.ToString() ?? string.Empty;
            if (p.MeasureText(s) <= avail)
                return text;
            // The where argument is ignored and the text is always cut at its end, while Android
            // also honours START and MIDDLE.
            var fit = System.Math.Max(0, (int)(avail / System.Math.Max(1f, p.TextSize * 0.5f)) - 1);
            return text is ISpanned && text.Length() > 0
                ? new SpannableStringBuilder(text.SubSequenceFormatted(0, System.Math.Min(fit, s.Length))).Append("…")
                : new Java.Lang.String(s.Substring(0, System.Math.Min(fit, s.Length)) + "…");
        }

        public static void CopySpansFrom(ISpanned source, int start, int end, Class kind, ISpannable dest, int destoff)
        {
            foreach (var span in source.GetSpans(start, end, kind))
            {
                var st = System.Math.Max(source.GetSpanStart(span), start);
                var en = System.Math.Min(source.GetSpanEnd(span), end);
                dest.SetSpan(span, st - start + destoff, en - start + destoff, source.GetSpanFlags(span));
            }
        }

        public sealed class TruncateAt : Java.Lang.Object
        {
            TruncateAt(string name) => Name = name;

            public string Name { get; }

            public static TruncateAt Start { get; } = new TruncateAt("START");

            public static TruncateAt Middle { get; } = new TruncateAt("MIDDLE");

            public static TruncateAt End { get; } = new TruncateAt("END");

            public static TruncateAt Marquee { get; } = new TruncateAt("MARQUEE");
        }
    }
}
