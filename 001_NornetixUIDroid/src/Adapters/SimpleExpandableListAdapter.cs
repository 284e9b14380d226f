/*
 * Base for expandable list adapters whose groups and children are identified only by their
 * positions. Subclasses supply counts and views.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Nornetix.UI.Droid.Adapters
{
    public abstract class SimpleExpandableListAdapter : BaseExpandableListAdapter
    {
        /// <summary>
        /// Ids are plain positions, so they are not stable across data changes and the list must
        /// not treat them as such.
        /// </summary>
        public override bool HasStableIds => false;

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return childPosition;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // The child object is just the child position wrapped as a Java object, not real data.
            return childPosition;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            // Null for every group; subclasses that need group data keep it themselves.
            return null;
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // Children cannot be selected unless a subclass overrides this.
            return false;
        }
    }
}
