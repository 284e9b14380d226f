using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Adapters.Base
{
    /// <summary>
    /// Specifies a list adapter over a dynamic collection; the list refreshes whenever the
    /// collection raises Changed.
    /// </summary>
    /// <typeparam name="TItem">The item data.</typeparam>
    /// <typeparam name="TViewHolder">The view holder to initialize new items.</typeparam>
    public class DynamicCollectionAdapter<TItem, TViewHolder> : BaseAdapter<TItem>
        where TViewHolder : Java.Lang.Object, IViewHolder<TItem>, new()
    {
        private readonly IDynamicCollection<TItem> collection;
        private readonly int childLayoutId;
        private readonly Func<TItem, bool> collectionSelector;
        private readonly Action<TViewHolder> initHolder;

        /// <summary>
        /// Initializes the adapter.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="childLayoutId">The list element view ID.</param>
        /// <param name="collectionSelector">Only the items it accepts are shown; all when null.</param>
        /// <param name="initHolder">Called once for each new view holder.</param>
        public DynamicCollectionAdapter(IDynamicCollection<TItem> collection, int childLayoutId, Func<TItem, bool> collectionSelector = null, Action<TViewHolder> initHolder = null)
        {
            this.collection = collection;
            this.childLayoutId = childLayoutId;
            this.collectionSelector = collectionSelector;
            this.initHolder = initHolder;

            collection.Changed += Collection_Changed;
        }

        private IEnumerable<TItem> Items => collectionSelector == null ? collection : collection.Where(collectionSelector);

        /// <inheritdoc/>
        public override TItem this[int position] => Items.ElementAt(position);

        /// <inheritdoc/>
        public override int Count => collectionSelector == null ? collection.Count : Items.Count();

        /// <inheritdoc/>
        public override long GetItemId(int position) => position;

        /// <inheritdoc/>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            convertView = convertView ?? LayoutInflater.From(parent.Context).Inflate(childLayoutId, parent, false);
            ResetViewUI(convertView, this[position]);
            return convertView;
        }

        /// <summary>
        /// Binds the row view to its item; subclasses that build their holders themselves override it.
        /// </summary>
        protected virtual void ResetViewUI(View view, TItem item)
        {
            view.ResetViewUI(item, initHolder);
        }

        private void Collection_Changed(object sender, CollectionChangeEventArgs e)
        {
            NotifyDataSetChanged();
        }
    }
}
