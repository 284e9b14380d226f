// Stand-in of Android for this project: android.widget.ExpandableListView, a list of groups whose
// children show while the group is expanded. Clicking a group's row (PerformItemClick) raises
// GroupClick and, unless handled, expands or collapses it; clicking a child's row raises ChildClick.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ExpandableListView : ListView
    {
        IExpandableListAdapter expandableAdapter;
        readonly HashSet<int> expanded = new();
        IOnGroupClickListener groupClickListener;
        IOnChildClickListener childClickListener;

        public ExpandableListView(Context context) : base(context)
        {
        }

        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ExpandableListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        protected ExpandableListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler<GroupClickEventArgs> GroupClick;

        public event EventHandler<ChildClickEventArgs> ChildClick;

        public event EventHandler<GroupExpandEventArgs> GroupExpand;

        public event EventHandler<GroupCollapseEventArgs> GroupCollapse;

        public IExpandableListAdapter ExpandableListAdapter => expandableAdapter;

        public void SetAdapter(IExpandableListAdapter adapter)
        {
            expandableAdapter = adapter;
            expanded.Clear();
            Adapter = adapter == null ? null : new Connector(this);
        }

        public void SetOnGroupClickListener(IOnGroupClickListener onGroupClickListener) => groupClickListener = onGroupClickListener;

        public void SetOnChildClickListener(IOnChildClickListener onChildClickListener) => childClickListener = onChildClickListener;

        /// <summary>
        /// Does nothing here; Android draws this drawable beside each group row.
        /// </summary>
        public void SetGroupIndicator(Android.Graphics.Drawables.Drawable groupIndicator)
        {
        }

        /// <summary>
        /// Does nothing here; Android draws it between child rows.
        /// </summary>
        public void SetChildDivider(Android.Graphics.Drawables.Drawable childDivider)
        {
        }

        public bool IsGroupExpanded(int groupPosition) => expanded.Contains(groupPosition);

        public bool ExpandGroup(int groupPosition) => ExpandGroup(groupPosition, false);

        /// <summary>
        /// animate is ignored here; Android scrolls the list so that the group's children come into
        /// view.
        /// </summary>
        public bool ExpandGroup(int groupPosition, bool animate)
        {
            if (!expanded.Add(groupPosition))
                return false;
            expandableAdapter.OnGroupExpanded(groupPosition);
            ((Connector)Adapter).NotifyDataSetChanged();
            GroupExpand?.Invoke(this, new GroupExpandEventArgs(groupPosition));
            return true;
        }

        public bool CollapseGroup(int groupPosition)
        {
            if (!expanded.Remove(groupPosition))
                return false;
            expandableAdapter.OnGroupCollapsed(groupPosition);
            ((Connector)Adapter).NotifyDataSetChanged();
            GroupCollapse?.Invoke(this, new GroupCollapseEventArgs(groupPosition));
            return true;
        }

        public override bool PerformItemClick(View view, int position, long id)
        {
            var (group, child) = ((Connector)Adapter).Locate(position - HeaderViewsCount);
            if (group < 0)
                return base.PerformItemClick(view, position, id);
            if (child < 0)
            {
                var handled = groupClickListener?.OnGroupClick(this, view, group, expandableAdapter.GetGroupId(group)) ?? false;
                if (!handled && GroupClick != null)
                {
                    // Handled starts false here, so a handler that leaves it alone still lets the
                    // group expand or collapse; Xamarin.Android starts it at true.
                    var args = new GroupClickEventArgs(this, view, group, expandableAdapter.GetGroupId(group));
                    GroupClick(this, args);
                    handled = args.Handled;
                }
                if (!handled)
                {
                    if (IsGroupExpanded(group))
                        CollapseGroup(group);
                    else
                        ExpandGroup(group);
                }
                return true;
            }
            var childHandled = childClickListener?.OnChildClick(this, view, group, child, expandableAdapter.GetChildId(group, child)) ?? false;
            if (ChildClick != null)
            {
                var args = new ChildClickEventArgs(this, view, group, child, expandableAdapter.GetChildId(group, child));
                ChildClick(this, args);
                childHandled |= args.Handled;
            }
            return childHandled;
        }

        // Shows the groups, each followed by its children while expanded, as list items.
        sealed class Connector : BaseAdapter
        {
            readonly ExpandableListView list;

            public Connector(ExpandableListView list)
            {
                this.list = list;
                list.expandableAdapter.RegisterDataSetObserver(new AdapterView.AdapterObserver(NotifyDataSetChanged));
            }

            IExpandableListAdapter Source => list.expandableAdapter;

            public (int Group, int Child) Locate(int position)
            {
                for (var group = 0; group < Source.GroupCount && position >= 0; group++)
                {
                    if (position == 0)
                        return (group, -1);
                    position--;
                    if (!list.IsGroupExpanded(group))
                        continue;
                    var count = Source.GetChildrenCount(group);
                    if (position < count)
                        return (group, position);
                    position -= count;
                }
                return (-1, -1);
            }

            public override int Count => Enumerable.Range(0, Source.GroupCount).Sum(g => 1 + (list.IsGroupExpanded(g) ? Source.GetChildrenCount(g) : 0));

            public override Java.Lang.Object GetItem(int position)
            {
                var (group, child) = Locate(position);
                return child < 0 ? Source.GetGroup(group) : Source.GetChild(group, child);
            }

            public override long GetItemId(int position)
            {
                var (group, child) = Locate(position);
                return child < 0 ? Source.GetGroupId(group) : Source.GetChildId(group, child);
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var (group, child) = Locate(position);
                return child < 0
                    ? Source.GetGroupView(group, list.IsGroupExpanded(group), convertView, parent)
                    : Source.GetChildView(group, child, child == Source.GetChildrenCount(group) - 1, convertView, parent);
            }
        }

        public interface IOnGroupClickListener : IJavaObject
        {
            bool OnGroupClick(ExpandableListView parent, View clickedView, int groupPosition, long id);
        }

        public interface IOnChildClickListener : IJavaObject
        {
            bool OnChildClick(ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id);
        }

        public class GroupClickEventArgs : EventArgs
        {
            public GroupClickEventArgs(ExpandableListView parent, View clickedView, int groupPosition, long id)
            {
                Parent = parent;
                ClickedView = clickedView;
                GroupPosition = groupPosition;
                Id = id;
            }

            public bool Handled { get; set; }

            public ExpandableListView Parent { get; }

            public View ClickedView { get; }

            public int GroupPosition { get; }

            public long Id { get; }
        }

        public class ChildClickEventArgs : EventArgs
        {
            public ChildClickEventArgs(ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id)
            {
                Parent = parent;
                ClickedView = clickedView;
                GroupPosition = groupPosition;
                ChildPosition = childPosition;
                Id = id;
            }

            public bool Handled { get; set; }

            public ExpandableListView Parent { get; }

            public View ClickedView { get; }

            public int GroupPosition { get; }

            public int ChildPosition { get; }

            public long Id { get; }
        }

        public class GroupExpandEventArgs : EventArgs
        {
            public GroupExpandEventArgs(int groupPosition) => GroupPosition = groupPosition;

            public int GroupPosition { get; }
        }

        public class GroupCollapseEventArgs : EventArgs
        {
            public GroupCollapseEventArgs(int groupPosition) => GroupPosition = groupPosition;

            public int GroupPosition { get; }
        }
    }
}
