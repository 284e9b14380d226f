// Stand-in of Android for this project: the text and spans shared by SpannableString and
// SpannableStringBuilder.
using System.Collections;
using System.Text;
using Java.Lang;

namespace Android.Text
{
    public abstract class SpannedText : Java.Lang.Object, ISpannable
    {
        protected readonly StringBuilder text;
        protected readonly List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> spans = new();

        protected SpannedText(string text) => this.text = new StringBuilder(text ?? string.Empty);

        protected SpannedText(ICharSequence source)
            : this(source?.ToString())
        {
            if (source is ISpanned spanned)
                foreach (var span in spanned.GetSpans(0, spanned.Length(), null))
                    spans.Add((span, spanned.GetSpanStart(span), spanned.GetSpanEnd(span), spanned.GetSpanFlags(span)));
        }

        public char CharAt(int index) => text[index];

        public int Length() => text.Length;

        public abstract ICharSequence SubSequenceFormatted(int start, int end);

        /// <summary>
        /// Positions go unchecked; Android throws IndexOutOfBoundsException for ones outside the
        /// text or reversed.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            RemoveSpan(what);
            spans.Add((what, start, end, flags));
        }

        public void RemoveSpan(Java.Lang.Object what) => spans.RemoveAll(s => ReferenceEquals(s.What, what));

        /// <summary>
        /// Non-empty spans only touching a non-empty range at an edge are returned here; Android
        /// leaves them out.
        /// </summary>
        public Java.Lang.Object[] GetSpans(int start, int end, Class type)
            => spans.Where(s => s.Start <= end && s.End >= start && (type == null || type.IsInstance(s.What)))
                .Select(s => s.What).ToArray();

        public int GetSpanStart(Java.Lang.Object tag) => spans.FirstOrDefault(s => ReferenceEquals(s.What, tag)) is var s && s.What != null ? s.Start : -1;

        public int GetSpanEnd(Java.Lang.Object tag) => spans.FirstOrDefault(s => ReferenceEquals(s.What, tag)) is var s && s.What != null ? s.End : -1;

        public SpanTypes GetSpanFlags(Java.Lang.Object tag) => spans.FirstOrDefault(s => ReferenceEquals(s.What, tag)).Flags;

        public int NextSpanTransition(int start, int limit, Class type)
            => spans.Where(s => type == null || type.IsInstance(s.What))
                .SelectMany(s => new[] { s.Start, s.End }).Where(p => p > start && p < limit).DefaultIfEmpty(limit).Min();

        public IEnumerator<char> GetEnumerator() => text.ToString().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => text.ToString();
    }
}
