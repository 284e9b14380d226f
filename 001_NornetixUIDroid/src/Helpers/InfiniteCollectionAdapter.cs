using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Helpers
{
    /// <summary>
    /// Rows of a paged collection: one per loaded item, kept in step with the collection's changes;
    /// scrolling to the last row asks the collection for its next page. Call Destroy when the list
    /// goes away.
    /// </summary>
    public abstract class InfiniteCollectionAdapter<T> : RecyclerAdapter
    {
        private readonly CollectionChangeHandler changeHandler;
        private readonly InfiniteCollectionScrollListener scrollListener;

        protected InfiniteCollectionAdapter(IInfiniteCollectionEx<T> collection)
        {
            Collection = collection;
            changeHandler = new CollectionChangeHandler(this)
            {
                GetItemPositionAt = PositionForItemIndex
            };
            scrollListener = new InfiniteCollectionScrollListener(collection);
            Collection.Items.Changed += changeHandler.OnCollectionChanged;
        }

        public IInfiniteCollectionEx<T> Collection { get; }

        public override int ItemCount => Collection.Items.Count;

        /// <summary>
        /// The item index a row shows; rows and items are one to one.
        /// </summary>
        protected virtual int ItemIndexForPosition(int position) => position;

        protected virtual int PositionForItemIndex(int index) => index;

        protected abstract RecyclerView.ViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType);

        protected abstract void OnBindItemViewHolder(RecyclerView.ViewHolder holder, int position);

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return OnCreateItemViewHolder(parent, viewType);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            OnBindItemViewHolder(holder, position);
        }

        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            base.OnAttachedToRecyclerView(recyclerView);
            recyclerView.AddOnScrollListener(scrollListener);
        }

        public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
        {
            recyclerView.RemoveOnScrollListener(scrollListener);
            base.OnDetachedFromRecyclerView(recyclerView);
        }

        /// <summary>
        /// Stops following the collection, which outlives the list.
        /// </summary>
        public void Destroy()
        {
            Collection.Items.Changed -= changeHandler.OnCollectionChanged;
        }
    }
}
