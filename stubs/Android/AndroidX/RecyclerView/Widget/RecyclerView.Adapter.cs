// Stand-in of Android for this project: RecyclerView.Adapter, the items of a RecyclerView: it
// makes and binds view holders, and tells its observers (the RecyclerViews showing it) of changes.
namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView
    {
        public abstract class Adapter : Java.Lang.Object
        {
            readonly List<AdapterDataObserver> observers = new();

            public abstract int ItemCount { get; }

            public bool HasStableIds { get; private set; }

            /// <summary>
            /// Changes at any time in this stub, unlike AndroidX, which throws
            /// IllegalStateException once observers are registered.
            /// </summary>
            public void SetHasStableIds(bool hasStableIds) => HasStableIds = hasStableIds;

            public bool HasObservers => observers.Count > 0;

            public abstract ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);

            public virtual int GetItemViewType(int position) => 0;

            public virtual long GetItemId(int position) => NoId;

            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView)
            {
            }

            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView)
            {
            }

            public virtual void OnViewRecycled(Java.Lang.Object holder)
            {
            }

            public virtual bool OnFailedToRecycleView(Java.Lang.Object holder) => false;

            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder)
            {
            }

            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder)
            {
            }

            public ViewHolder CreateViewHolder(Android.Views.ViewGroup parent, int viewType)
            {
                var holder = OnCreateViewHolder(parent, viewType);
                if (holder.ItemView.Parent != null)
                    throw new Java.Lang.IllegalStateException("ViewHolder views must not be attached when created. Ensure that you are not passing 'true' to the attachToRoot parameter of LayoutInflater.inflate(..., boolean attachToRoot)");
                holder.ItemViewType = viewType;
                return holder;
            }

            public void BindViewHolder(ViewHolder holder, int position) => BindViewHolder(holder, position, new List<Java.Lang.Object>());

            internal virtual void BindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads)
            {
                holder.Position = position;
                holder.BoundPosition = position;
                holder.BindingAdapter = this;
                if (HasStableIds)
                    holder.ItemId = GetItemId(position);
                OnBindViewHolder(holder, position, payloads);
            }

            /// <summary>
            /// Accepts null and duplicates here, unlike AndroidX, which throws on a null or already
            /// registered observer; unregistering one that is absent is also silent here, where
            /// AndroidX throws.
            /// </summary>
            public virtual void RegisterAdapterDataObserver(AdapterDataObserver observer) => observers.Add(observer);

            public virtual void UnregisterAdapterDataObserver(AdapterDataObserver observer) => observers.Remove(observer);

            void Notify(Action<AdapterDataObserver> action)
            {
                // Observers hear changes in registration order here, whereas AndroidX notifies
                // them from the last registered to the first.
                foreach (var observer in observers.ToList())
                    action(observer);
            }

            public void NotifyDataSetChanged() => Notify(o => o.OnChanged());

            public void NotifyItemChanged(int position) => NotifyItemRangeChanged(position, 1);

            public void NotifyItemChanged(int position, Java.Lang.Object payload) => NotifyItemRangeChanged(position, 1, payload);

            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Notify(o => o.OnItemRangeChanged(positionStart, itemCount));

            public void NotifyItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => Notify(o => o.OnItemRangeChanged(positionStart, itemCount, payload));

            public void NotifyItemInserted(int position) => NotifyItemRangeInserted(position, 1);

            public void NotifyItemRangeInserted(int positionStart, int itemCount) => Notify(o => o.OnItemRangeInserted(positionStart, itemCount));

            public void NotifyItemRemoved(int position) => NotifyItemRangeRemoved(position, 1);

            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Notify(o => o.OnItemRangeRemoved(positionStart, itemCount));

            public void NotifyItemMoved(int fromPosition, int toPosition) => Notify(o => o.OnItemRangeMoved(fromPosition, toPosition, 1));
        }

        public abstract class AdapterDataObserver : Java.Lang.Object
        {
            public virtual void OnChanged()
            {
            }

            public virtual void OnItemRangeChanged(int positionStart, int itemCount)
            {
            }

            public virtual void OnItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => OnItemRangeChanged(positionStart, itemCount);

            public virtual void OnItemRangeInserted(int positionStart, int itemCount)
            {
            }

            public virtual void OnItemRangeRemoved(int positionStart, int itemCount)
            {
            }

            public virtual void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount)
            {
            }
        }
    }
}
