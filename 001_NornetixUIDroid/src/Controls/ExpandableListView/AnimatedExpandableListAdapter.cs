using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Controls.ExpandableListView
{
    /// <summary>
    /// Adapter for an AnimatedExpandableListView: subclasses give the real children, and the
    /// adapter keeps per group whether it is being animated and the height reached so far.
    /// </summary>
    public abstract class AnimatedExpandableListAdapter : BaseExpandableListAdapter
    {
        private readonly Dictionary<int, GroupInfo> groupInfos = new Dictionary<int, GroupInfo>();

        public abstract int GetRealChildrenCount(int groupPosition);

        public abstract View GetRealChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        public virtual int GetRealChildType(int groupPosition, int childPosition) => 0;

        public virtual int GetRealChildTypeCount() => 1;

        public GroupInfo GetGroupInfo(int groupPosition)
        {
            if (!groupInfos.TryGetValue(groupPosition, out var info))
            {
                info = new GroupInfo();
                groupInfos[groupPosition] = info;
            }

            return info;
        }

        public sealed override int GetChildrenCount(int groupPosition) => GetRealChildrenCount(groupPosition);

        public sealed override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent) =>
            GetRealChildView(groupPosition, childPosition, isLastChild, convertView, parent);

        public override int ChildTypeCount => GetRealChildTypeCount();

        public override int GetChildType(int groupPosition, int childPosition) => GetRealChildType(groupPosition, childPosition);
    }

    /// <summary>
    /// A group's animation state: whether it is animating, which way, and its current height.
    /// </summary>
    public class GroupInfo
    {
        public bool Animating { get; set; }

        public bool Expanding { get; set; }

        public int DummyHeight { get; set; } = -1;
    }
}
