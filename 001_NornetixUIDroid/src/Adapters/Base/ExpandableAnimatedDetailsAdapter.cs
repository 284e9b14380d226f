/*
 * Adapts a list of section adapters to the animated expandable list: the group count, child count
 * and child views all come from the section at the group position.
 */
using System.Collections.Generic;
using Android.Views;
using Nornetix.UI.Droid.Controls.ExpandableListView;

namespace Nornetix.UI.Droid.Adapters.Base
{
    /// <summary>
    /// Animated expandable list of detail sections: one group per section, whose rows the section
    /// itself gives.
    /// </summary>
    public abstract class ExpandableAnimatedDetailsAdapter : SimpleAnimatedExpandableListAdapter
    {
        protected readonly IList<IExpandableSectionAdapter> source;

        protected ExpandableAnimatedDetailsAdapter(IList<IExpandableSectionAdapter> source)
        {
            this.source = source;
        }

        public override int GroupCount => source.Count;

        public override int GetRealChildrenCount(int groupPosition) => source[groupPosition].ChildrenCount;

        public override View GetRealChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // convertView is passed on so the section can reuse a recycled row instead of
            // inflating a new one.
            return source[groupPosition].ReuseView(convertView, childPosition, parent);
        }
    }
}
