// Stand-in of XamDroid.ExpandableRecyclerView for this project: a RecyclerView adapter of parent
// items whose children show below them while expanded. The list shown (_itemList) holds the
// parents and the children of the expanded ones; a click on a parent's view (or on the view of
// customParentAnimationViewId in it, and the parent's own view too with ParentAndIconExpandOnClick)
// expands or collapses it and tells the listeners.
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace XamDroid.ExpandableRecyclerView
{
    public abstract class ExpandableRecyclerAdapter<TParentViewHolder, TChildViewHolder> : RecyclerView.Adapter
        where TParentViewHolder : ParentViewHolder
        where TChildViewHolder : ChildViewHolder
    {
        const int TypeParent = 0;
        const int TypeChild = 1;

        protected readonly Context _context;
        protected readonly List<object> _itemList;
        readonly HashSet<IParentObject> expanded = new();
        readonly List<IExpandCollapseListener> listeners = new();
        const long DefaultAnimationDuration = 200;

        protected ExpandableRecyclerAdapter(Context context, List<IParentObject> parentItemList) : this(context, parentItemList, -1)
        {
        }

        protected ExpandableRecyclerAdapter(Context context, List<IParentObject> parentItemList, int customParentAnimationViewId)
            : this(context, parentItemList, customParentAnimationViewId, DefaultAnimationDuration)
        {
        }

        protected ExpandableRecyclerAdapter(Context context, List<IParentObject> parentItemList, int customParentAnimationViewId, long animationDuration)
        {
            _context = context;
            ParentItemList = parentItemList;
            _itemList = parentItemList.Cast<object>().ToList();
            CustomParentAnimationViewId = customParentAnimationViewId;
            AnimationDuration = animationDuration;
        }

        public List<IParentObject> ParentItemList { get; }

        public long AnimationDuration { get; set; }

        public int CustomParentAnimationViewId { get; set; }

        public bool ParentAndIconExpandOnClick { get; set; }

        public void SetParentClickableViewAnimationDefaultDuration() => AnimationDuration = DefaultAnimationDuration;

        public virtual bool IsAnimationRunning => false;

        public override int ItemCount => _itemList.Count;

        public override int GetItemViewType(int position) => _itemList[position] is IParentObject ? TypeParent : TypeChild;

        public abstract TParentViewHolder OnCreateParentViewHolder(ViewGroup parentViewGroup);

        public abstract TChildViewHolder OnCreateChildViewHolder(ViewGroup childViewGroup);

        public abstract void OnBindParentViewHolder(TParentViewHolder parentViewHolder, int position, object parentObject);

        public abstract void OnBindChildViewHolder(TChildViewHolder childViewHolder, int position, object childObject);

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType != TypeParent)
                return OnCreateChildViewHolder(parent);
            var holder = OnCreateParentViewHolder(parent);
            var clickView = CustomParentAnimationViewId > 0 ? holder.ItemView.FindViewById(CustomParentAnimationViewId) ?? holder.ItemView : holder.ItemView;
            EventHandler onClick = (_, _) =>
            {
                var position = holder.AdapterPosition;
                if (position != RecyclerView.NoPosition && !IsAnimationRunning && _itemList[position] is IParentObject parentObject)
                    ExpandParent(parentObject, position);
            };
            clickView.Click += onClick;
            if (ParentAndIconExpandOnClick && clickView != holder.ItemView)
                holder.ItemView.Click += onClick;
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = _itemList[position];
            if (item is IParentObject parentObject)
            {
                var parentHolder = (TParentViewHolder)holder;
                parentHolder.Expanded = expanded.Contains(parentObject);
                OnBindParentViewHolder(parentHolder, position, item);
            }
            else
            {
                OnBindChildViewHolder((TChildViewHolder)holder, position, item);
            }
        }

        public void AddExpandCollapseListener(IExpandCollapseListener listener) => listeners.Add(listener);

        public void RemoveExpandCollapseListener(IExpandCollapseListener listener) => listeners.Remove(listener);

        // Expands a collapsed parent or collapses an expanded one.
        protected virtual void ExpandParent(IParentObject parentObject, int position)
        {
            position = _itemList.IndexOf(parentObject);
            if (position < 0)
                return;
            var children = parentObject.ChildObjectList ?? new List<object>();
            if (expanded.Remove(parentObject))
            {
                _itemList.RemoveRange(position + 1, children.Count);
                NotifyItemChanged(position);
                NotifyItemRangeRemoved(position + 1, children.Count);
                foreach (var listener in listeners.ToList())
                    listener.OnRecyclerViewItemCollapsed(position);
            }
            else
            {
                expanded.Add(parentObject);
                _itemList.InsertRange(position + 1, children);
                NotifyItemChanged(position);
                NotifyItemRangeInserted(position + 1, children.Count);
                foreach (var listener in listeners.ToList())
                    listener.OnRecyclerViewItemExpanded(position);
            }
        }
    }
}
