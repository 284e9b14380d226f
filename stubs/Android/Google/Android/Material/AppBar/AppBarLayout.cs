// Stand-in of Android for this project: com.google.android.material.appbar.AppBarLayout, a
// vertical bar whose children scroll off by their scroll flags.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.AppBar
{
    public class AppBarLayout : LinearLayout
    {
        readonly List<IOnOffsetChangedListener> listeners = new();

        public AppBarLayout(Context context) : base(context) => Orientation = Orientation.Vertical;

        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs) => Orientation = Orientation.Vertical;

        protected AppBarLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public bool Expanded { get; private set; } = true;

        public void SetExpanded(bool expanded) => SetExpanded(expanded, true);

        /// <summary>
        /// The animate argument is ignored and listeners hear the new offset at once, where
        /// Material's AppBarLayout can animate the change.
        /// </summary>
        public void SetExpanded(bool expanded, bool animate)
        {
            Expanded = expanded;
            foreach (var listener in listeners.ToList())
                listener.OnOffsetChanged(this, expanded ? 0 : -TotalScrollRange);
        }

        /// <summary>
        /// Always 0 here, so collapsing reports an offset of 0. Material computes the range from
        /// the children's heights and scroll flags.
        /// </summary>
        public int TotalScrollRange => 0;

        public void AddOnOffsetChangedListener(IOnOffsetChangedListener listener) => listeners.Add(listener);

        public void RemoveOnOffsetChangedListener(IOnOffsetChangedListener listener) => listeners.Remove(listener);

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public interface IOnOffsetChangedListener : IJavaObject
        {
            void OnOffsetChanged(AppBarLayout appBarLayout, int verticalOffset);
        }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public const int ScrollFlagNoScroll = 0;
            public const int ScrollFlagScroll = 1;
            public const int ScrollFlagExitUntilCollapsed = 2;
            public const int ScrollFlagEnterAlways = 4;
            public const int ScrollFlagEnterAlwaysCollapsed = 8;
            public const int ScrollFlagSnap = 16;

            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams p) : base(p)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
            }

            /// <summary>
            /// Only stored: nothing here scrolls children by these flags, unlike Material's
            /// AppBarLayout.
            /// </summary>
            public int ScrollFlags { get; set; }
        }

        /// <summary>
        /// Both behaviors have empty bodies and do none of the nested scrolling or positioning of
        /// the Material classes.
        /// </summary>
        public class Behavior : AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.Behavior
        {
            public Behavior()
            {
            }

            public Behavior(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }
        }

        public class ScrollingViewBehavior : AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.Behavior
        {
            public ScrollingViewBehavior()
            {
            }

            public ScrollingViewBehavior(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }
        }
    }
}
