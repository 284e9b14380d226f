// Stand-in of Android for this project: RecyclerView.LayoutManager, how a RecyclerView places its
// items; with every item laid out, each one counts as visible.
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView
    {
        public abstract class LayoutManager : Java.Lang.Object
        {
            RecyclerView recyclerView;

            internal void SetRecyclerView(RecyclerView view) => recyclerView = view;

            public int ItemCount => recyclerView?.adapter?.ItemCount ?? 0;

            public int ChildCount => recyclerView?.ChildCount ?? 0;

            public View GetChildAt(int index) => recyclerView?.GetChildAt(index);

            public View FindViewByPosition(int position) => recyclerView?.FindViewHolderForAdapterPosition(position)?.ItemView;

            public int GetPosition(View view) => recyclerView?.GetChildLayoutPosition(view) ?? NoPosition;

            public bool IsAttachedToWindow => recyclerView != null;

            public virtual bool CanScrollVertically() => false;

            public virtual bool CanScrollHorizontally() => false;

            public virtual void ScrollToPosition(int position)
            {
            }

            /// <summary>
            /// This stub jumps to the position, whereas AndroidX's default only logs an error
            /// asking subclasses to override it.
            /// </summary>
            public virtual void SmoothScrollToPosition(RecyclerView recyclerView, State state, int position) => ScrollToPosition(position);

            public virtual void RequestLayout() => recyclerView?.RequestLayout();

            /// <summary>
            /// True here; AndroidX's base default is false.
            /// </summary>
            public virtual bool IsAutoMeasureEnabled => true;

            public abstract LayoutParams GenerateDefaultLayoutParams();
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public LayoutParams(Android.Content.Context c, Android.Util.IAttributeSet attrs) : base(c, attrs)
            {
            }
        }
    }
}
