/*
 * Expands or collapses a group while the adapter's group info marks it as animating in the
 * direction of the change. The flags are set around the synchronous ExpandGroup or CollapseGroup
 * call and cleared right after, so they hold only while the list handles that call. Without an
 * AnimatedExpandableListAdapter the groups toggle plainly.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Nornetix.UI.Droid.Controls.ExpandableListView
{
    /// <summary>
    /// An expandable list whose groups can be expanded and collapsed with an animation; the
    /// adapter must be an AnimatedExpandableListAdapter for the animation to be tracked.
    /// </summary>
    public class AnimatedExpandableListView : global::Android.Widget.ExpandableListView
    {
        public AnimatedExpandableListView(Context context) : base(context)
        {
        }

        public AnimatedExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public AnimatedExpandableListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected AnimatedExpandableListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Null when the list has no adapter or one of another kind, which makes Animate skip the
        /// flags.
        /// </summary>
        private AnimatedExpandableListAdapter AnimatedAdapter => ExpandableListAdapter as AnimatedExpandableListAdapter;

        public bool ExpandGroupWithAnimation(int groupPosition) => Animate(groupPosition, true, () => ExpandGroup(groupPosition));

        public bool CollapseGroupWithAnimation(int groupPosition) => Animate(groupPosition, false, () => CollapseGroup(groupPosition));

        private bool Animate(int groupPosition, bool expanding, Func<bool> toggle)
        {
            var info = AnimatedAdapter?.GetGroupInfo(groupPosition);
            if (info != null)
            {
                info.Animating = true;
                info.Expanding = expanding;
            }

            var result = toggle();
            if (info != null)
            {
                info.Animating = false;
                // DummyHeight goes back to -1 along with the flags, so the next animation does not
                // start from a height left by this one.
                info.DummyHeight = -1;
            }

            // The result is that of ExpandGroup or CollapseGroup, whether or not flags were set.
            return result;
        }
    }
}
