// Stand-in of Android for this project: androidx.recyclerview.widget.ConcatAdapter, several
// adapters shown one after another; each item is made and bound by its own adapter, and each
// adapter's changes are passed on at its offset.
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public sealed class ConcatAdapter : RecyclerView.Adapter
    {
        readonly List<RecyclerView.Adapter> adapters = new();
        readonly Dictionary<int, RecyclerView.Adapter> viewTypes = new();
        readonly Config config;

        public ConcatAdapter(params RecyclerView.Adapter[] adapters) : this(Config.Default, adapters)
        {
        }

        public ConcatAdapter(Config config, params RecyclerView.Adapter[] adapters)
        {
            this.config = config;
            foreach (var adapter in adapters)
                AddAdapter(adapter);
        }

        public ConcatAdapter(Config config, IList<RecyclerView.Adapter> adapters) : this(config, adapters.ToArray())
        {
        }

        public IList<RecyclerView.Adapter> Adapters => adapters.ToList();

        public bool AddAdapter(RecyclerView.Adapter adapter) => AddAdapter(adapters.Count, adapter);

        public bool AddAdapter(int index, RecyclerView.Adapter adapter)
        {
            if (adapters.Contains(adapter))
                return false;
            adapters.Insert(index, adapter);
            adapter.RegisterAdapterDataObserver(new Forward(this, adapter));
            // Adding notifies a whole data-set change here, while AndroidX notifies only the
            // inserted range at the new adapter's offset.
            NotifyDataSetChanged();
            return true;
        }

        public bool RemoveAdapter(RecyclerView.Adapter adapter)
        {
            // Removal leaves the child's forwarding observer registered and notifies a whole
            // change, unlike AndroidX, which unregisters it and notifies the removed range.
            if (!adapters.Remove(adapter))
                return false;
            NotifyDataSetChanged();
            return true;
        }

        public override int ItemCount => adapters.Sum(a => a.ItemCount);

        (RecyclerView.Adapter Adapter, int Position) Find(int position)
        {
            foreach (var adapter in adapters)
            {
                if (position < adapter.ItemCount)
                    return (adapter, position);
                position -= adapter.ItemCount;
            }
            throw new Java.Lang.IllegalArgumentException("Cannot find wrapper for " + position);
        }

        int OffsetOf(RecyclerView.Adapter adapter) => adapters.TakeWhile(a => a != adapter).Sum(a => a.ItemCount);

        public override int GetItemViewType(int position)
        {
            var (adapter, local) = Find(position);
            var viewType = adapter.GetItemViewType(local);
            if (!config.IsolateViewTypes)
            {
                viewTypes[viewType] = adapter;
                return viewType;
            }
            var index = adapters.IndexOf(adapter);
            // Isolated types are encoded as index times 1000 plus the local type, so adapter 2's
            // type 5 becomes 2005; AndroidX instead numbers them from a running counter.
            var global = index * 1000 + viewType;
            viewTypes[global] = adapter;
            return global;
        }

        public override long GetItemId(int position)
        {
            var (adapter, local) = Find(position);
            return adapter.GetItemId(local);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var adapter = viewTypes.TryGetValue(viewType, out var owner) ? owner : throw new Java.Lang.IllegalArgumentException("Cannot find the wrapper for global view type " + viewType);
            var local = config.IsolateViewTypes ? viewType % 1000 : viewType;
            return adapter.CreateViewHolder(parent, local);
        }

        /// <summary>
        /// Empty here, since items are bound through BindViewHolder; AndroidX's OnBindViewHolder
        /// passes the call on to the owning adapter.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
        }

        internal override void BindViewHolder(RecyclerView.ViewHolder holder, int position, IList<Java.Lang.Object> payloads)
        {
            var (adapter, local) = Find(position);
            adapter.BindViewHolder(holder, local, payloads);
            holder.Position = position;
        }

        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            foreach (var adapter in adapters)
                adapter.OnAttachedToRecyclerView(recyclerView);
        }

        public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
        {
            foreach (var adapter in adapters)
                adapter.OnDetachedFromRecyclerView(recyclerView);
        }

        public override void OnViewRecycled(Java.Lang.Object holder) => (holder as RecyclerView.ViewHolder)?.BindingAdapter?.OnViewRecycled(holder);

        public override void OnViewAttachedToWindow(Java.Lang.Object holder) => (holder as RecyclerView.ViewHolder)?.BindingAdapter?.OnViewAttachedToWindow(holder);

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder) => (holder as RecyclerView.ViewHolder)?.BindingAdapter?.OnViewDetachedFromWindow(holder);

        sealed class Forward : RecyclerView.AdapterDataObserver
        {
            readonly ConcatAdapter owner;
            readonly RecyclerView.Adapter adapter;

            public Forward(ConcatAdapter owner, RecyclerView.Adapter adapter)
            {
                this.owner = owner;
                this.adapter = adapter;
            }

            int Offset => owner.OffsetOf(adapter);

            public override void OnChanged() => owner.NotifyDataSetChanged();

            public override void OnItemRangeChanged(int positionStart, int itemCount) => owner.NotifyItemRangeChanged(Offset + positionStart, itemCount);

            public override void OnItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => owner.NotifyItemRangeChanged(Offset + positionStart, itemCount, payload);

            public override void OnItemRangeInserted(int positionStart, int itemCount) => owner.NotifyItemRangeInserted(Offset + positionStart, itemCount);

            public override void OnItemRangeRemoved(int positionStart, int itemCount) => owner.NotifyItemRangeRemoved(Offset + positionStart, itemCount);

            public override void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) => owner.NotifyItemMoved(Offset + fromPosition, Offset + toPosition);
        }

        public sealed class Config : Java.Lang.Object
        {
            public static Config Default { get; } = new Config(true);

            Config(bool isolateViewTypes) => IsolateViewTypes = isolateViewTypes;

            public bool IsolateViewTypes { get; }

            public sealed class Builder : Java.Lang.Object
            {
                bool isolateViewTypes = true;

                public Builder SetIsolateViewTypes(bool isolateViewTypes)
                {
                    this.isolateViewTypes = isolateViewTypes;
                    return this;
                }

                /// <summary>
                /// The mode is ignored in this stub, unlike AndroidX, which keeps it in the built
                /// Config.
                /// </summary>
                public Builder SetStableIdMode(StableIdMode mode) => this;

                public Config Build() => new Config(isolateViewTypes);
            }

            public enum StableIdMode
            {
                NoStableIds,
                IsolatedStableIds,
                SharedStableIds,
            }
        }
    }
}
