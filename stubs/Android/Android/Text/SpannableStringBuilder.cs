// Stand-in of Android for this project: android.text.SpannableStringBuilder, editable text with
// spans; spans after an edit move with the text.
using Java.Lang;

namespace Android.Text
{
    public class SpannableStringBuilder : SpannedText, IEditable
    {
        public SpannableStringBuilder() : base(string.Empty)
        {
        }

        public SpannableStringBuilder(string text) : base(text)
        {
        }

        public SpannableStringBuilder(ICharSequence text) : base(text)
        {
        }

        public override ICharSequence SubSequenceFormatted(int start, int end)
        {
            var result = new SpannableStringBuilder(text.ToString(start, end - start));
            foreach (var span in spans.Where(s => s.Start >= start && s.End <= end))
                result.SetSpan(span.What, span.Start - start, span.End - start, span.Flags);
            return result;
        }

        public SpannableStringBuilder Append(string text)
        {
            // Spans are not moved, so one with an inclusive end does not grow over the appended
            // text, unlike Android.
            this.text.Append(text);
            return this;
        }

        public SpannableStringBuilder Append(char text)
        {
            this.text.Append(text);
            return this;
        }

        public SpannableStringBuilder Append(ICharSequence text) => (SpannableStringBuilder)Replace(Length(), Length(), text);

        public SpannableStringBuilder Append(string text, Java.Lang.Object what, SpanTypes flags)
        {
            var start = Length();
            Append(text);
            SetSpan(what, start, Length(), flags);
            return this;
        }

        public SpannableStringBuilder Append(ICharSequence text, Java.Lang.Object what, SpanTypes flags)
        {
            var start = Length();
            Append(text);
            SetSpan(what, start, Length(), flags);
            return this;
        }

        IAppendable IAppendable.Append(ICharSequence csq) => Append(csq);

        public IEditable Insert(int where, ICharSequence text) => Replace(where, where, text);

        public IEditable Insert(int where, string text) => Replace(where, where, (ICharSequence)new Java.Lang.String(text));

        public IEditable Delete(int st, int en) => Replace(st, en, (ICharSequence)new Java.Lang.String(string.Empty));

        public IEditable Replace(int st, int en, string text) => Replace(st, en, (ICharSequence)new Java.Lang.String(text ?? string.Empty));

        public IEditable Replace(int st, int en, ICharSequence text)
        {
            var inserted = text?.ToString() ?? string.Empty;
            text_Replace(st, en, inserted);
            if (text is ISpanned spanned)
                foreach (var span in spanned.GetSpans(0, spanned.Length(), null))
                    SetSpan(span, st + spanned.GetSpanStart(span), st + spanned.GetSpanEnd(span), spanned.GetSpanFlags(span));
            return this;
        }

        void text_Replace(int st, int en, string inserted)
        {
            text.Remove(st, en - st).Insert(st, inserted);
            var delta = inserted.Length - (en - st);
            for (var i = spans.Count - 1; i >= 0; i--)
            {
                var s = spans[i];
                // Positions at or after en shift by delta and those inside the range fold to st,
                // whatever the flags, so text inserted at a span's start falls outside it and text
                // inserted at its end falls inside; Android chooses by the flags.
                int Move(int p) => p >= en ? p + delta : p > st ? st : p;
                var (start, end) = (Move(s.Start), Move(s.End));
                if (start == end && s.Start != s.End && (s.Flags & SpanTypes.ExclusiveExclusive) == SpanTypes.ExclusiveExclusive)
                    spans.RemoveAt(i);
                else
                    spans[i] = (s.What, start, end, s.Flags);
            }
        }

        public void Clear()
        {
            text.Clear();
            spans.Clear();
        }

        public void ClearSpans() => spans.Clear();
    }
}
