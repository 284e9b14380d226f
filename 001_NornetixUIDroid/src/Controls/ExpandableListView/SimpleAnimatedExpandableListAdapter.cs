/*
 * Supplies fixed defaults for an animated expandable list adapter, so subclasses only provide
 * counts and views. Group and child data objects are null. Ids are the positions themselves, and
 * no child can be selected. Group count, real child counts, group views and real child views are
 * left abstract for subclasses to implement.
 */
using Android.Views;
using Java.Lang;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Controls.ExpandableListView
{
    public abstract class SimpleAnimatedExpandableListAdapter : AnimatedExpandableListAdapter
    {
        public override Object GetChild(int groupPosition, int childPosition)
        {
            return null;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // The id is the child position within its group alone. Child 1 of group 0 and child 1
            // of group 3 therefore both get id 1.
            return childPosition;
        }

        public override Object GetGroup(int groupPosition)
        {
            return null;
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override bool HasStableIds => true;

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // Children render content but never take list selection.
            return false;
        }

        public abstract override int GroupCount { get; }

        public abstract override int GetRealChildrenCount(int groupPosition);
        
        public abstract override global::Android.Views.View GetGroupView(int groupPosition, bool isExpanded,
            global::Android.Views.View convertView, ViewGroup parent);

        public abstract override global::Android.Views.View GetRealChildView(int groupPosition, int childPosition,
            bool isLastChild, global::Android.Views.View convertView, ViewGroup parent);
    }
}
