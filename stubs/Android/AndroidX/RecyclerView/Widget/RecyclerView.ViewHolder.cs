// Stand-in of Android for this project: RecyclerView.ViewHolder, one item's view in a RecyclerView
// and its place in the adapter.
using Android.Runtime;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView
    {
        public abstract class ViewHolder : Java.Lang.Object
        {
            int recyclableCount;

            protected ViewHolder(Android.Views.View itemView)
            {
                ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");
            }

            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public Android.Views.View ItemView { get; set; }

            internal RecyclerView Owner { get; set; }

            // The position in the adapter that bound it (its own, within a ConcatAdapter).
            internal int BoundPosition { get; set; } = NoPosition;

            internal int Position { get; set; } = NoPosition;

            public Adapter BindingAdapter { get; internal set; }

            public int ItemViewType { get; internal set; } = InvalidType;

            public long ItemId { get; internal set; } = NoId;

            public int LayoutPosition => Position;

            /// <summary>
            /// Adapter positions equal the layout position in this stub; AndroidX reports
            /// NoPosition while updates are pending.
            /// </summary>
            public int AbsoluteAdapterPosition => Position;

            public int AdapterPosition => Position;

            public int BindingAdapterPosition => BindingAdapter == null ? NoPosition : BoundPosition;

            /// <summary>
            /// Always NoPosition here; AndroidX gives the position before the last layout change.
            /// </summary>
            public int OldPosition => NoPosition;

            public bool IsRecyclable => recyclableCount == 0;

            public void SetIsRecyclable(bool recyclable) => recyclableCount = recyclable ? Math.Max(0, recyclableCount - 1) : recyclableCount + 1;

            public override string ToString() => $"ViewHolder{{{GetHashCode():x} position={Position} id={ItemId}}}";
        }
    }
}
