// Stand-in of Android for this project: androidx.recyclerview.widget.RecyclerView. When first
// looked at after its adapter is set or changes, it makes one view holder per item (create, then
// bind) and shows their views as its children; a changed item is bound again. There is no
// scrolling window: every item has its view, except in a ViewPager2, where the pages near the
// current one have theirs and the current one shows. Scrolling calls tell the scroll listeners.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;
        public const long NoId = -1;
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;
        public const int ScrollStateSettling = 2;
        public const int InvalidType = -1;

        Adapter adapter;
        LayoutManager layoutManager;
        ItemAnimator itemAnimator;
        readonly Observer observer;
        readonly List<ViewHolder> holders = new();
        readonly List<ItemDecoration> decorations = new();
        readonly List<OnScrollListener> scrollListeners = new();
        readonly List<IOnChildAttachStateChangeListener> attachListeners = new();
        readonly List<IOnItemTouchListener> itemTouchListeners = new();
        OnScrollListener scrollListener;
        bool dirty;
        bool populating;

        public RecyclerView(Context context) : base(context) => observer = new Observer(this);

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) => observer = new Observer(this);

        /// <summary>
        /// defStyle is dropped here, so only the attributes reach the base view, while AndroidX
        /// also applies the style.
        /// </summary>
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) => observer = new Observer(this);

        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) => observer = new Observer(this);

        public event EventHandler<ScrollEventArgs> Scroll;

        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

        public bool HasFixedSize { get; set; }

        public void SetHasFixedSize(bool hasFixedSize) => HasFixedSize = hasFixedSize;

        public override bool NestedScrollingEnabled { get; set; } = true;

        public bool ClipToPadding { get; set; } = true;

        public int ScrollState { get; private set; }

        /// <summary>
        /// Always false in this stub, since no item animator is ever run; AndroidX reports true
        /// while its item animator has animations going.
        /// </summary>
        public bool IsAnimating => false;

        public bool IsComputingLayout => populating;

        RecycledViewPool pool = new RecycledViewPool();

        public RecycledViewPool GetRecycledViewPool() => pool;

        public void SetRecycledViewPool(RecycledViewPool pool) => this.pool = pool ?? new RecycledViewPool();

        public Adapter GetAdapter() => adapter;

        public virtual void SetAdapter(Adapter newAdapter)
        {
            if (adapter == newAdapter)
                return;
            if (adapter != null)
            {
                adapter.UnregisterAdapterDataObserver(observer);
                Clear();
                adapter.OnDetachedFromRecyclerView(this);
            }
            adapter = newAdapter;
            if (adapter != null)
            {
                adapter.RegisterAdapterDataObserver(observer);
                adapter.OnAttachedToRecyclerView(this);
            }
            dirty = true;
        }

        /// <summary>
        /// The flag is ignored and this is just SetAdapter, which clears the old views; AndroidX's
        /// swap keeps the recycled view pool and lets the flag choose whether old views are
        /// recycled.
        /// </summary>
        public void SwapAdapter(Adapter newAdapter, bool removeAndRecycleExistingViews) => SetAdapter(newAdapter);

        public LayoutManager GetLayoutManager() => layoutManager;

        public virtual void SetLayoutManager(LayoutManager layout)
        {
            layoutManager?.SetRecyclerView(null);
            layoutManager = layout;
            layoutManager?.SetRecyclerView(this);
            dirty = true;
        }

        /// <summary>
        /// Null until SetItemAnimator is called, unlike AndroidX, where a new RecyclerView starts
        /// with a DefaultItemAnimator; the animator set here is stored but never run.
        /// </summary>
        public ItemAnimator GetItemAnimator() => itemAnimator;

        public void SetItemAnimator(ItemAnimator animator) => itemAnimator = animator;

        /// <summary>
        /// Decorations here only add their offsets in GetDecoratedBoundsWithMargins: they neither
        /// inset the children nor draw, and no layout is requested, as AndroidX does.
        /// </summary>
        public void AddItemDecoration(ItemDecoration decor) => decorations.Add(decor);

        public void AddItemDecoration(ItemDecoration decor, int index) => decorations.Insert(index < 0 ? decorations.Count : index, decor);

        public void RemoveItemDecoration(ItemDecoration decor) => decorations.Remove(decor);

        public int ItemDecorationCount => decorations.Count;

        public ItemDecoration GetItemDecorationAt(int index) => decorations[index];

        /// <summary>
        /// Empty in this stub; AndroidX marks the decoration offsets stale and requests a layout.
        /// </summary>
        public void InvalidateItemDecorations()
        {
        }

        public void AddOnScrollListener(OnScrollListener listener) => scrollListeners.Add(listener);

        public void RemoveOnScrollListener(OnScrollListener listener) => scrollListeners.Remove(listener);

        public void ClearOnScrollListeners() => scrollListeners.Clear();

        public void SetOnScrollListener(OnScrollListener listener) => scrollListener = listener;

        public void AddOnChildAttachStateChangeListener(IOnChildAttachStateChangeListener listener) => attachListeners.Add(listener);

        public void RemoveOnChildAttachStateChangeListener(IOnChildAttachStateChangeListener listener) => attachListeners.Remove(listener);

        /// <summary>
        /// Touch listeners are kept but never called here, unlike AndroidX, which offers them each
        /// touch event first.
        /// </summary>
        public void AddOnItemTouchListener(IOnItemTouchListener listener) => itemTouchListeners.Add(listener);

        public void RemoveOnItemTouchListener(IOnItemTouchListener listener) => itemTouchListeners.Remove(listener);

        public IChildDrawingOrderCallback ChildDrawingOrderCallback { get; private set; }

        public void SetChildDrawingOrderCallback(IChildDrawingOrderCallback childDrawingOrderCallback) => ChildDrawingOrderCallback = childDrawingOrderCallback;

        public ViewHolder GetChildViewHolder(View child)
        {
            EnsureChildren();
            // Gives null for a view that is not a holder's item view, whereas AndroidX throws for
            // a view that is not a direct child.
            return holders.FirstOrDefault(h => h.ItemView == child);
        }

        public ViewHolder FindContainingViewHolder(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
                if (v.Parent == this)
                    return GetChildViewHolder(v);
            return null;
        }

        public int GetChildAdapterPosition(View child) => GetChildViewHolder(child)?.AbsoluteAdapterPosition ?? NoPosition;

        public int GetChildLayoutPosition(View child) => GetChildViewHolder(child)?.LayoutPosition ?? NoPosition;

        public ViewHolder FindViewHolderForAdapterPosition(int position)
        {
            EnsureChildren();
            return holders.FirstOrDefault(h => h.AbsoluteAdapterPosition == position);
        }

        public ViewHolder FindViewHolderForLayoutPosition(int position) => FindViewHolderForAdapterPosition(position);

        public ViewHolder FindViewHolderForItemId(long id)
        {
            EnsureChildren();
            return holders.FirstOrDefault(h => h.ItemId == id);
        }

        public void GetDecoratedBoundsWithMargins(View view, Rect outBounds)
        {
            var insets = new Rect();
            foreach (var decoration in decorations)
            {
                var r = new Rect();
                decoration.GetItemOffsets(r, view, this, new State(this));
                insets.Set(insets.Left + r.Left, insets.Top + r.Top, insets.Right + r.Right, insets.Bottom + r.Bottom);
            }
            var margins = view.LayoutParameters as MarginLayoutParams;
            outBounds.Set(view.Left - insets.Left - (margins?.LeftMargin ?? 0), view.Top - insets.Top - (margins?.TopMargin ?? 0),
                view.Right + insets.Right + (margins?.RightMargin ?? 0), view.Bottom + insets.Bottom + (margins?.BottomMargin ?? 0));
        }

        public virtual void ScrollToPosition(int position)
        {
            layoutManager?.ScrollToPosition(position);
            DispatchOnScrolled(0, 0);
        }

        public virtual void SmoothScrollToPosition(int position)
        {
            // The state goes to settling and back to idle before this returns, where AndroidX
            // settles over later frames.
            SetScrollState(ScrollStateSettling);
            ScrollToPosition(position);
            SetScrollState(ScrollStateIdle);
        }

        /// <summary>
        /// Nothing moves and no layout manager is needed: the listeners get the full dx and dy even
        /// past an end, while AndroidX reports only what its layout manager scrolled.
        /// </summary>
        public override void ScrollBy(int x, int y) => DispatchOnScrolled(x, y);

        public void SmoothScrollBy(int dx, int dy)
        {
            SetScrollState(ScrollStateSettling);
            DispatchOnScrolled(dx, dy);
            SetScrollState(ScrollStateIdle);
        }

        public void StopScroll() => SetScrollState(ScrollStateIdle);

        void SetScrollState(int state)
        {
            if (ScrollState == state)
                return;
            ScrollState = state;
            scrollListener?.OnScrollStateChanged(this, state);
            foreach (var listener in scrollListeners.ToList())
                listener.OnScrollStateChanged(this, state);
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(state));
        }

        void DispatchOnScrolled(int dx, int dy)
        {
            EnsureChildren();
            scrollListener?.OnScrolled(this, dx, dy);
            foreach (var listener in scrollListeners.ToList())
                listener.OnScrolled(this, dx, dy);
            Scroll?.Invoke(this, new ScrollEventArgs(dx, dy));
        }

        // A ViewPager2's window: the positions that have a view, and the one that shows.
        internal Func<int, bool> Laid { get; set; }

        internal Func<int, bool> Shows { get; set; }

        internal void LayOutAgain() => dirty = true;

        internal override void EnsureChildren()
        {
            if (!dirty || populating)
                return;
            dirty = false;
            populating = true;
            try
            {
                Clear();
                if (adapter == null || layoutManager == null)
                    return;
                for (var position = 0; position < adapter.ItemCount; position++)
                {
                    if (Laid?.Invoke(position) == false)
                        continue;
                    var holder = adapter.CreateViewHolder(this, adapter.GetItemViewType(position));
                    holder.Owner = this;
                    adapter.BindViewHolder(holder, position);
                    holders.Add(holder);
                    if (holder.ItemView.Parent is ViewGroup parent)
                        parent.RemoveView(holder.ItemView);
                    AddView(holder.ItemView, holder.ItemView.LayoutParameters ?? layoutManager.GenerateDefaultLayoutParams());
                    if (Shows?.Invoke(position) == false)
                        holder.ItemView.Visibility = ViewStates.Gone;
                    foreach (var listener in attachListeners.ToList())
                        listener.OnChildViewAttachedToWindow(holder.ItemView);
                    adapter.OnViewAttachedToWindow(holder);
                }
            }
            finally
            {
                populating = false;
            }
        }

        void Clear()
        {
            foreach (var holder in holders.ToList())
            {
                adapter?.OnViewDetachedFromWindow(holder);
                foreach (var listener in attachListeners.ToList())
                    listener.OnChildViewDetachedFromWindow(holder.ItemView);
                RemoveView(holder.ItemView);
                adapter?.OnViewRecycled(holder);
                holder.Owner = null;
            }
            holders.Clear();
        }

        internal int IndexOfHolder(ViewHolder holder) => holders.IndexOf(holder);

        // The adapter said its items changed: a changed item is bound again at once, other
        // changes lay the list out anew when it is next looked at.
        void OnItemsChanged(int positionStart, int itemCount, Java.Lang.Object payload)
        {
            if (dirty || adapter == null)
                return;
            foreach (var holder in holders.Where(h => h.LayoutPosition >= positionStart && h.LayoutPosition < positionStart + itemCount).ToList())
                adapter.BindViewHolder(holder, holder.LayoutPosition, payload == null ? new List<Java.Lang.Object>() : new List<Java.Lang.Object> { payload });
        }

        sealed class Observer : AdapterDataObserver
        {
            readonly RecyclerView view;

            public Observer(RecyclerView view) => this.view = view;

            public override void OnChanged() => view.dirty = true;

            public override void OnItemRangeChanged(int positionStart, int itemCount) => view.OnItemsChanged(positionStart, itemCount, null);

            public override void OnItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => view.OnItemsChanged(positionStart, itemCount, payload);

            public override void OnItemRangeInserted(int positionStart, int itemCount) => view.dirty = true;

            public override void OnItemRangeRemoved(int positionStart, int itemCount) => view.dirty = true;

            public override void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) => view.dirty = true;
        }

        public interface IOnChildAttachStateChangeListener : IJavaObject
        {
            void OnChildViewAttachedToWindow(View view);

            void OnChildViewDetachedFromWindow(View view);
        }

        public interface IChildDrawingOrderCallback : IJavaObject
        {
            int OnGetChildDrawingOrder(int childCount, int i);
        }

        public interface IOnItemTouchListener : IJavaObject
        {
            bool OnInterceptTouchEvent(RecyclerView rv, MotionEvent e);

            void OnTouchEvent(RecyclerView rv, MotionEvent e);

            void OnRequestDisallowInterceptTouchEvent(bool disallowIntercept);
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
            }

            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
            }
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(int dx, int dy)
            {
                Dx = dx;
                Dy = dy;
            }

            public int Dx { get; }

            public int Dy { get; }
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public ScrollStateChangedEventArgs(int newState) => NewState = newState;

            public int NewState { get; }
        }

        public sealed class State : Java.Lang.Object
        {
            readonly RecyclerView view;

            internal State(RecyclerView view) => this.view = view;

            public int ItemCount => view.adapter?.ItemCount ?? 0;

            /// <summary>
            /// Always false here, as no pre-layout pass is ever run, unlike AndroidX during
            /// predictive animations.
            /// </summary>
            public bool IsPreLayout => false;

            public bool WillRunPredictiveAnimations() => false;
        }

        public class RecycledViewPool : Java.Lang.Object
        {
            readonly Dictionary<int, int> maxRecycledViews = new();

            public void SetMaxRecycledViews(int viewType, int max) => maxRecycledViews[viewType] = max;

            /// <summary>
            /// Empty, as nothing is ever pooled here; the limits set above are stored but unused.
            /// </summary>
            public void Clear()
            {
            }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) => outRect.Set(0, 0, 0, 0);

            public virtual void OnDraw(Canvas c, RecyclerView parent, State state)
            {
            }

            public virtual void OnDrawOver(Canvas c, RecyclerView parent, State state)
            {
            }
        }
    }
}
