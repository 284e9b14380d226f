/*
 * Expands every group of an expandable list, and turns on or off a shared static click handler
 * that expands or collapses the clicked group with animation and rotates its arrow icon. Because
 * one static method is added and removed, passing false detaches exactly the handler that true
 * attached.
 */
using Android.Widget;
using Nornetix.CrossCutting.Colors;
using Nornetix.UI.Droid.Controls.ExpandableListView;

namespace Nornetix.UI.Droid.Extensions
{
    public static class ExpandableListViewExtensions
    {
        public static void ExpandAll(this ExpandableListView listView)
        {
            // A list with no adapter counts as zero groups, so the loop does nothing.
            var viewItemsCount = listView.ExpandableListAdapter?.GroupCount ?? 0;

            for (int i = 0; i < viewItemsCount; i++)
            {
                listView.ExpandGroup(i);
            }
        }

        public static void AnimateExpandCollapseOnClick(this AnimatedExpandableListView listView, bool animate)
        {
            if (animate)
            {
                listView.GroupClick += ListView_GroupClick;
            }
            else
            {
                listView.GroupClick -= ListView_GroupClick;
            }
        }

        private static void ListView_GroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            if (!(e.Parent is AnimatedExpandableListView listView))
            {
                // Parents that are not animated lists fall back to the platform's default group
                // click behaviour.
                e.Handled = false;
                return;
            }

            var isExpanded = listView.IsGroupExpanded(e.GroupPosition);

            if (isExpanded)
            {
                listView.CollapseGroupWithAnimation(e.GroupPosition);
            }
            else
            {
                listView.ExpandGroupWithAnimation(e.GroupPosition);
            }

            // The rotation uses the state from before the toggle: a group being collapsed turns
            // its arrow to 180, one being expanded to 0; rows without the arrow are skipped.
            e.ClickedView.FindViewById<ImageView>(Nornetix.UI.Droid.Resource.Id.imgArrow)?.Animate().Rotation(isExpanded ? 180 : 0);
            // Marking the click handled stops the default handling from toggling the group a
            // second time.
            e.Handled = true;
        }
    }
}
