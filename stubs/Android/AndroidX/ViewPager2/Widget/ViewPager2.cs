// Stand-in of Android for this project: androidx.viewpager2.widget.ViewPager2, pages from a
// RecyclerView adapter, one shown at a time: the current page, and OffscreenPageLimit pages on each
// side, are laid out, the others as the current item moves; setting it tells the page callbacks.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager2.Widget
{
    public sealed class ViewPager2 : ViewGroup
    {
        public const int OrientationHorizontal = 0;
        public const int OrientationVertical = 1;
        public const int OffscreenPageLimitDefault = -1;
        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;
        public const int ScrollStateSettling = 2;

        readonly AndroidX.RecyclerView.Widget.RecyclerView recyclerView;
        readonly List<OnPageChangeCallback> callbacks = new();
        int currentItem;
        int offscreenPageLimit = OffscreenPageLimitDefault;

        public ViewPager2(Context context) : this(context, null)
        {
        }

        public ViewPager2(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            recyclerView = new AndroidX.RecyclerView.Widget.RecyclerView(context);
            recyclerView.SetLayoutManager(new AndroidX.RecyclerView.Widget.LinearLayoutManager(context, OrientationHorizontal, false));
            recyclerView.Laid = position => Math.Abs(position - currentItem) <= Math.Max(0, offscreenPageLimit);
            recyclerView.Shows = position => position == currentItem;
            AddView(recyclerView, new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent));
        }

        public AndroidX.RecyclerView.Widget.RecyclerView.Adapter Adapter
        {
            get => recyclerView.GetAdapter();
            set
            {
                recyclerView.SetAdapter(value);
                currentItem = 0;
            }
        }

        public int CurrentItem
        {
            get => currentItem;
            set => SetCurrentItem(value, true);
        }

        /// <summary>
        /// Only stored in this stub: the layout manager stays horizontal, where ViewPager2 switches
        /// its layout manager to the new orientation.
        /// </summary>
        public int Orientation { get; set; } = OrientationHorizontal;

        public int OffscreenPageLimit
        {
            get => offscreenPageLimit;
            set
            {
                // This stub has no check, where ViewPager2 throws for any value below 1 other than
                // OffscreenPageLimitDefault.
                offscreenPageLimit = value;
                recyclerView.LayOutAgain();
            }
        }

        public bool UserInputEnabled { get; set; } = true;

        public int ScrollState { get; private set; }

        /// <summary>
        /// This stub ignores smoothScroll and leaves ScrollState at idle, telling only
        /// OnPageSelected, where ViewPager2 also reports scrolling and scroll-state changes.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            var count = Adapter?.ItemCount ?? 0;
            if (count == 0)
                return;
            item = Math.Clamp(item, 0, count - 1);
            if (item == currentItem)
                return;
            currentItem = item;
            recyclerView.LayOutAgain();
            foreach (var callback in callbacks.ToList())
                callback.OnPageSelected(item);
        }

        public void RegisterOnPageChangeCallback(OnPageChangeCallback callback) => callbacks.Add(callback);

        public void UnregisterOnPageChangeCallback(OnPageChangeCallback callback) => callbacks.Remove(callback);

        /// <summary>
        /// Does nothing in this stub, unlike ViewPager2, which calls the transformer for each page
        /// as pages scroll.
        /// </summary>
        public void SetPageTransformer(IPageTransformer transformer)
        {
        }

        public abstract class OnPageChangeCallback : Java.Lang.Object
        {
            public virtual void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
            {
            }

            public virtual void OnPageSelected(int position)
            {
            }

            public virtual void OnPageScrollStateChanged(int state)
            {
            }
        }

        public interface IPageTransformer : IJavaObject
        {
            void TransformPage(View page, float position);
        }
    }
}
