// Stand-in of Android for this project: androidx.recyclerview.widget.LinearLayoutManager (and
// GridLayoutManager), items in a list or grid; every item counts as visible.
using Android.Content;
using Android.Util;

namespace AndroidX.RecyclerView.Widget
{
    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public const int InvalidOffset = int.MinValue;

        public LinearLayoutManager(Context context) : this(context, Vertical, false)
        {
        }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        /// <summary>
        /// Attributes are ignored here, giving a vertical, unreversed list; AndroidX reads
        /// orientation, reverse layout and stack from end from them.
        /// </summary>
        public LinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
        }

        public int Orientation { get; set; }

        public bool ReverseLayout { get; set; }

        public bool StackFromEnd { get; set; }

        public int InitialPrefetchItemCount { get; set; }

        public override bool CanScrollVertically() => Orientation == Vertical;

        public override bool CanScrollHorizontally() => Orientation == Horizontal;

        public int FindFirstVisibleItemPosition() => ItemCount > 0 ? 0 : RecyclerView.NoPosition;

        public int FindFirstCompletelyVisibleItemPosition() => FindFirstVisibleItemPosition();

        public int FindLastVisibleItemPosition() => ItemCount - 1;

        public int FindLastCompletelyVisibleItemPosition() => FindLastVisibleItemPosition();

        public int ScrolledToPosition { get; private set; } = RecyclerView.NoPosition;

        public override void ScrollToPosition(int position) => ScrolledToPosition = position;

        /// <summary>
        /// The offset is ignored here; AndroidX places the item that far from the start edge.
        /// </summary>
        public void ScrollToPositionWithOffset(int position, int offset) => ScrollToPosition(position);

        public override RecyclerView.LayoutParams GenerateDefaultLayoutParams()
            => Orientation == Horizontal
                ? new RecyclerView.LayoutParams(RecyclerView.LayoutParams.WrapContent, RecyclerView.LayoutParams.MatchParent)
                : new RecyclerView.LayoutParams(RecyclerView.LayoutParams.MatchParent, RecyclerView.LayoutParams.WrapContent);
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : this(context, spanCount, Vertical, false)
        {
        }

        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
            => SpanCount = spanCount;

        public int SpanCount { get; set; }

        public SpanSizeLookup SpanSizeLookupValue { get; private set; } = new DefaultSpanSizeLookup();

        public void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup) => SpanSizeLookupValue = spanSizeLookup ?? new DefaultSpanSizeLookup();

        public abstract class SpanSizeLookup : Java.Lang.Object
        {
            public abstract int GetSpanSize(int position);
        }

        public sealed class DefaultSpanSizeLookup : SpanSizeLookup
        {
            public override int GetSpanSize(int position) => 1;
        }
    }
}
