// Stand-in of Android for this project: android.widget.AbsListView, a list of an adapter's items
// with header and footer views (see AdapterView); it tells its scroll listener when the host
// scrolls it (DispatchScroll).
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        IListAdapter adapter;
        AdapterObserver observer;
        IOnScrollListener scrollListener;
        protected readonly List<View> headerViews = new();
        protected readonly List<View> footerViews = new();

        protected AbsListView(Context context) : base(context)
        {
        }

        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected AbsListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<ScrollEventArgs> Scroll;

        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

        public override IListAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null && observer != null)
                    adapter.UnregisterDataSetObserver(observer);
                adapter = value;
                if (adapter != null)
                    adapter.RegisterDataSetObserver(observer = new AdapterObserver(Refresh));
                Refresh();
            }
        }

        public int FirstVisiblePosition => 0;

        public int LastVisiblePosition => ChildCount - 1;

        public ChoiceMode ChoiceMode { get; set; }

        public bool SmoothScrollbarEnabled { get; set; } = true;

        public bool FastScrollEnabled { get; set; }

        public bool StackFromBottom { get; set; }

        public TranscriptMode TranscriptMode { get; set; }

        public Android.Graphics.Drawables.Drawable Selector { get; set; }

        public void SetSelector(int resID) => Selector = Context.Resources.GetDrawable(resID);

        public bool IsItemChecked(int position) => checkedItems.Contains(position);

        /// <summary>
        /// Records the check in every choice mode, where Android ignores it when the mode is None;
        /// in Single mode any call clears the other checks, while Android clears them only when
        /// checking or when unchecking the checked item.
        /// </summary>
        public void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.Single)
                checkedItems.Clear();
            if (value)
                checkedItems.Add(position);
            else
                checkedItems.Remove(position);
        }

        readonly HashSet<int> checkedItems = new();

        public int CheckedItemPosition => ChoiceMode == ChoiceMode.Single && checkedItems.Count == 1 ? checkedItems.First() : InvalidPosition;

        public void SetOnScrollListener(IOnScrollListener l) => scrollListener = l;

        /// <summary>
        /// Goes to the position at once through SetSelection; Android scrolls there smoothly and
        /// leaves the selection alone.
        /// </summary>
        public void SmoothScrollToPosition(int position) => SetSelection(position);

        public void SmoothScrollToPositionFromTop(int position, int offset) => SetSelection(position);

        /// <summary>
        /// The duration is ignored and the distance applied at once.
        /// </summary>
        public void SmoothScrollBy(int distance, int duration) => ScrollBy(0, distance);

        // What the host's scrolling does: tells the listeners the new state and what is visible.
        public void DispatchScroll(ScrollState state)
        {
            scrollListener?.OnScrollStateChanged(this, state);
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, state));
            // Every child counts as visible from position 0, since each item has one here; Android
            // reports only those on screen.
            var total = Count + headerViews.Count + footerViews.Count;
            scrollListener?.OnScroll(this, 0, total, total);
            Scroll?.Invoke(this, new ScrollEventArgs(this, 0, total, total));
        }

        bool dirty;
        bool populating;

        // The list's items or header and footer views changed: it is laid out anew when next looked at.
        internal void Refresh() => dirty = true;

        internal override void EnsureChildren()
        {
            if (!dirty || populating)
                return;
            dirty = false;
            populating = true;
            try
            {
                Populate();
            }
            finally
            {
                populating = false;
            }
        }

        // One child per header, item and footer, in that order.
        void Populate()
        {
            RemoveAllViews();
            foreach (var header in headerViews)
                AddView(header);
            for (var i = 0; i < (adapter?.Count ?? 0); i++)
            {
                var itemView = adapter.GetView(i, null, this);
                if (itemView.Parent is ViewGroup parent)
                    parent.RemoveView(itemView);
                AddView(itemView);
            }
            foreach (var footer in footerViews)
                AddView(footer);
        }

        public interface IOnScrollListener : IJavaObject
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);

            void OnScrollStateChanged(AbsListView view, ScrollState scrollState);
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            {
                View = view;
                FirstVisibleItem = firstVisibleItem;
                VisibleItemCount = visibleItemCount;
                TotalItemCount = totalItemCount;
            }

            public AbsListView View { get; }

            public int FirstVisibleItem { get; }

            public int VisibleItemCount { get; }

            public int TotalItemCount { get; }
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public ScrollStateChangedEventArgs(AbsListView view, ScrollState scrollState)
            {
                View = view;
                ScrollState = scrollState;
            }

            public AbsListView View { get; }

            public ScrollState ScrollState { get; }
        }
    }

    public enum ScrollState
    {
        Idle = 0,
        TouchScroll = 1,
        Fling = 2,
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
        Multiple = 2,
    }

    public enum TranscriptMode
    {
        Disabled = 0,
        Normal = 1,
        AlwaysScroll = 2,
    }
}
