// Stand-in of Android for this project: android.text.SpannableString, fixed text with spans.
using Java.Lang;

namespace Android.Text
{
    public class SpannableString : SpannedText
    {
        public SpannableString(string source) : base(source)
        {
        }

        public SpannableString(ICharSequence source) : base(source)
        {
        }

        public static SpannableString ValueOf(ICharSequence source) => source as SpannableString ?? new SpannableString(source);

        public override ICharSequence SubSequenceFormatted(int start, int end)
        {
            var result = new SpannableString(text.ToString(start, end - start));
            // Only spans wholly inside are kept; Android also keeps overlapping spans, cut to the
            // range.
            foreach (var span in spans.Where(s => s.Start >= start && s.End <= end))
                result.SetSpan(span.What, span.Start - start, span.End - start, span.Flags);
            return result;
        }
    }
}
