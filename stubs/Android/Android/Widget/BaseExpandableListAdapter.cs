// Stand-in of Android for this project: android.widget.ExpandableListAdapter and
// BaseExpandableListAdapter, groups of items for an ExpandableListView.
using Android.Database;
using Android.Views;

namespace Android.Widget
{
    public interface IExpandableListAdapter : Android.Runtime.IJavaObject
    {
        int GroupCount { get; }

        bool HasStableIds { get; }

        bool IsEmpty { get; }

        int GetChildrenCount(int groupPosition);

        Java.Lang.Object GetGroup(int groupPosition);

        Java.Lang.Object GetChild(int groupPosition, int childPosition);

        long GetGroupId(int groupPosition);

        long GetChildId(int groupPosition, int childPosition);

        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        bool IsChildSelectable(int groupPosition, int childPosition);

        void OnGroupExpanded(int groupPosition);

        void OnGroupCollapsed(int groupPosition);

        void RegisterDataSetObserver(DataSetObserver observer);

        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        readonly List<DataSetObserver> observers = new();

        public abstract int GroupCount { get; }

        public abstract bool HasStableIds { get; }

        public virtual bool IsEmpty => GroupCount == 0;

        public abstract int GetChildrenCount(int groupPosition);

        public abstract Java.Lang.Object GetGroup(int groupPosition);

        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);

        public abstract long GetGroupId(int groupPosition);

        public abstract long GetChildId(int groupPosition, int childPosition);

        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        public abstract bool IsChildSelectable(int groupPosition, int childPosition);

        public virtual bool AreAllItemsEnabled() => true;

        public virtual int ChildTypeCount => 1;

        public virtual int GroupTypeCount => 1;

        public virtual int GetChildType(int groupPosition, int childPosition) => 0;

        public virtual int GetGroupType(int groupPosition) => 0;

        public virtual void OnGroupExpanded(int groupPosition)
        {
        }

        public virtual void OnGroupCollapsed(int groupPosition)
        {
        }

        /// <summary>
        /// A null or already registered observer is simply added here, and unregistering one that
        /// is not registered does nothing, while Android's DataSetObservable throws in those cases.
        /// </summary>
        public virtual void RegisterDataSetObserver(DataSetObserver observer) => observers.Add(observer);

        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => observers.Remove(observer);

        public virtual void NotifyDataSetChanged()
        {
            // Observers are called oldest first here; Android calls the most recently registered
            // first.
            foreach (var observer in observers.ToList())
                observer.OnChanged();
        }

        public virtual void NotifyDataSetInvalidated()
        {
            foreach (var observer in observers.ToList())
                observer.OnInvalidated();
        }
    }
}
