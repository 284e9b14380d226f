// Stand-in of AndroidSwipeLayout for this project: SwipeLayout, a row whose surface view slides
// open over the views put at its edges. Open and Close (or the user's swipe) move it and raise
// Update, then Opened or Closed.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidSwipeLayout
{
    public class SwipeLayout : FrameLayout
    {
        readonly Dictionary<DragEdge, View> dragEdges = new();

        public SwipeLayout(Context context) : base(context)
        {
        }

        public SwipeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SwipeLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs)
        {
        }

        protected SwipeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<OpenedEventArgs> Opened;

        public event EventHandler<ClosedEventArgs> Closed;

        public event EventHandler<UpdateEventArgs> Update;

        public ShowMode CurrentShowMode { get; private set; } = ShowMode.PullOut;

        public bool LeftSwipeEnabled { get; set; } = true;

        public bool RightSwipeEnabled { get; set; } = true;

        public bool ClickToClose { get; set; }

        public bool SwipeEnabled { get; set; } = true;

        public Status OpenStatus { get; private set; } = Status.Close;

        public DragEdge CurrentDragEdge { get; private set; } = DragEdge.Right;

        public View SurfaceView => GetChildAt(ChildCount - 1);

        public void SetShowMode(ShowMode mode) => CurrentShowMode = mode;

        public void AddDrag(DragEdge dragEdge, View child) => dragEdges[dragEdge] = child;

        public void Open() => Open(true);

        public void Open(bool smooth) => Open(smooth, CurrentDragEdge);

        /// <summary>
        /// Only state and events change here: no child moves, and smooth is ignored, while the
        /// library slides the surface view and animates it when smooth is true. The offset is the
        /// edge view's width, negative for Right. For example, a 120 pixel right view gives
        /// LeftOffset -120, and an edge with no view gives 0.
        /// </summary>
        public void Open(bool smooth, DragEdge edge)
        {
            CurrentDragEdge = edge;
            var width = dragEdges.TryGetValue(edge, out var drag) ? drag.Width : 0;
            var offset = edge == DragEdge.Right ? -width : edge == DragEdge.Left ? width : 0;
            OpenStatus = Status.Open;
            Update?.Invoke(this, new UpdateEventArgs(this, offset, 0));
            Opened?.Invoke(this, new OpenedEventArgs(this));
        }

        public void Close() => Close(true);

        public void Close(bool smooth)
        {
            OpenStatus = Status.Close;
            Update?.Invoke(this, new UpdateEventArgs(this, 0, 0));
            Closed?.Invoke(this, new ClosedEventArgs(this));
        }

        public enum ShowMode
        {
            LayDown,
            PullOut,
        }

        public enum DragEdge
        {
            Left,
            Top,
            Right,
            Bottom,
        }

        public enum Status
        {
            Middle,
            Open,
            Close,
        }

        public class OpenedEventArgs : EventArgs
        {
            public OpenedEventArgs(SwipeLayout layout) => Layout = layout;

            public SwipeLayout Layout { get; }
        }

        public class ClosedEventArgs : EventArgs
        {
            public ClosedEventArgs(SwipeLayout layout) => Layout = layout;

            public SwipeLayout Layout { get; }
        }

        public class UpdateEventArgs : EventArgs
        {
            public UpdateEventArgs(SwipeLayout layout, int leftOffset, int topOffset)
            {
                Layout = layout;
                LeftOffset = leftOffset;
                TopOffset = topOffset;
            }

            public SwipeLayout Layout { get; }

            public int LeftOffset { get; }

            public int TopOffset { get; }
        }
    }
}
