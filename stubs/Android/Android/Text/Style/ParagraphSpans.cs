// Stand-in of Android for this project: android.text.style's LeadingMarginSpan.Standard and
// TabStopSpan.Standard, paragraph spans that keep their margins and tab stop.
namespace Android.Text.Style
{
    public class LeadingMarginSpanStandard : Java.Lang.Object
    {
        public LeadingMarginSpanStandard(int every) : this(every, every)
        {
        }

        public LeadingMarginSpanStandard(int first, int rest)
        {
            First = first;
            Rest = rest;
        }

        public int First { get; }

        public int Rest { get; }

        public int GetLeadingMargin(bool first) => first ? First : Rest;
    }

    public class TabStopSpanStandard : Java.Lang.Object
    {
        public TabStopSpanStandard(int where)
        {
            TabStop = where;
        }

        public int TabStop { get; }
    }
}
