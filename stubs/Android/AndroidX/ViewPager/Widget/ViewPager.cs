// Stand-in of Android for this project: androidx.viewpager.widget.ViewPager, pages from a
// PagerAdapter, one shown at a time (the others gone); the current page and OffscreenPageLimit
// pages on each side are built, the others destroyed, as the current item moves; setting the
// current item tells the page listeners.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    public class ViewPager : ViewGroup
    {
        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;
        public const int ScrollStateSettling = 2;

        readonly List<IOnPageChangeListener> listeners = new();
        PagerAdapter adapter;
        int currentItem;
        int offscreenPageLimit = 1;

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public event EventHandler<PageScrolledEventArgs> PageScrolled;

        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;

        public virtual PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                    Clear();
                adapter = value;
                currentItem = 0;
                if (adapter != null)
                {
                    adapter.Pager = this;
                    Populate();
                }
            }
        }

        public virtual int CurrentItem
        {
            get => currentItem;
            set => SetCurrentItem(value, true);
        }

        public int OffscreenPageLimit
        {
            get => offscreenPageLimit;
            set
            {
                offscreenPageLimit = Math.Max(1, value);
                if (adapter != null)
                    Fill();
            }
        }

        /// <summary>
        /// Stored only; pages are not laid out side by side here, so no gap appears between them as
        /// in AndroidX.
        /// </summary>
        public int PageMargin { get; set; }

        /// <summary>
        /// smoothScroll is ignored and the page switches at once; only OnPageSelected and
        /// PageSelected are raised, never the scrolled or scroll-state callbacks that AndroidX's
        /// ViewPager sends while it moves.
        /// </summary>
        public virtual void SetCurrentItem(int item, bool smoothScroll)
        {
            var count = adapter?.Count ?? 0;
            if (count == 0)
                return;
            item = Math.Clamp(item, 0, count - 1);
            if (item == currentItem)
                return;
            currentItem = item;
            Fill();
            foreach (var listener in listeners.ToList())
                listener.OnPageSelected(item);
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);

        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => listeners.Remove(listener);

        public void ClearOnPageChangeListeners() => listeners.Clear();

        /// <summary>
        /// Empty: the transformer is never called, where AndroidX calls it for each page as pages
        /// scroll.
        /// </summary>
        public void SetPageTransformer(bool reverseDrawingOrder, IPageTransformer transformer)
        {
        }

        readonly Dictionary<int, Java.Lang.Object> items = new();

        // A new adapter or a data change: the pages are made again.
        internal void Populate()
        {
            Clear();
            Fill();
        }

        // The pages within OffscreenPageLimit of the current one are made (InstantiateItem) and
        // kept, the others destroyed.
        void Fill()
        {
            adapter.StartUpdate(this);
            var first = currentItem - offscreenPageLimit;
            var last = Math.Min(adapter.Count - 1, currentItem + offscreenPageLimit);
            foreach (var (position, item) in items.Where(x => x.Key < first || x.Key > last).ToList())
            {
                items.Remove(position);
                adapter.DestroyItem(this, position, item);
            }
            // As Android's: the current page first, then those before it, then those after.
            Make(currentItem);
            for (var i = currentItem - 1; i >= Math.Max(0, first); i--)
                Make(i);
            for (var i = currentItem + 1; i <= last; i++)
                Make(i);
            if (items.TryGetValue(currentItem, out var current))
                adapter.SetPrimaryItem(this, currentItem, current);
            adapter.FinishUpdate(this);
            ShowCurrent();
        }

        // Only the current page shows, as on a phone.
        void ShowCurrent()
        {
            items.TryGetValue(currentItem, out var current);
            for (var i = 0; i < ChildCount; i++)
                GetChildAt(i).Visibility = current != null && adapter.IsViewFromObject(GetChildAt(i), current) ? ViewStates.Visible : ViewStates.Gone;
        }

        // A page's view added later (a page fragment's, made once its host's view is) shows only
        // when it is the current page's.
        public override void OnViewAdded(View child)
        {
            base.OnViewAdded(child);
            if (adapter != null)
                ShowCurrent();
        }

        void Make(int position)
        {
            if (position < adapter.Count && !items.ContainsKey(position))
                items[position] = adapter.InstantiateItem(this, position);
        }

        /// <summary>
        /// The old pages are destroyed without StartUpdate and FinishUpdate around them and their
        /// views are not removed here, while AndroidX's adapter change brackets the destroying with
        /// both and removes the page views.
        /// </summary>
        void Clear()
        {
            foreach (var (position, item) in items)
                adapter.DestroyItem(this, position, item);
            items.Clear();
        }

        public interface IOnPageChangeListener : IJavaObject
        {
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);

            void OnPageSelected(int position);

            void OnPageScrollStateChanged(int state);
        }

        public interface IPageTransformer : IJavaObject
        {
            void TransformPage(View page, float position);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) => Position = position;

            public int Position { get; }
        }

        public class PageScrolledEventArgs : EventArgs
        {
            public PageScrolledEventArgs(int position, float positionOffset, int positionOffsetPixels)
            {
                Position = position;
                PositionOffset = positionOffset;
                PositionOffsetPixels = positionOffsetPixels;
            }

            public int Position { get; }

            public float PositionOffset { get; }

            public int PositionOffsetPixels { get; }
        }

        public class PageScrollStateChangedEventArgs : EventArgs
        {
            public PageScrollStateChangedEventArgs(int state) => State = state;

            public int State { get; }
        }
    }
}
