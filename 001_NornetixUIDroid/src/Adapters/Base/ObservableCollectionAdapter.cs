using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Adapters.Base
{
    /// <summary>
    /// Specifies an observable collection adapter.
    /// </summary>
    /// <typeparam name="TCollection">The type of the model collection.</typeparam>
    /// <typeparam name="TItem">The item data.</typeparam>
    /// <typeparam name="TViewHolder">The view holder to initialize new items.</typeparam>
    public class ObservableCollectionAdapter<TCollection, TItem, TViewHolder> : BaseAdapter<TItem>
        where TCollection : IList<TItem>, INotifyCollectionChanged, INotifyPropertyChanged
        where TViewHolder : Java.Lang.Object, IViewHolder<TItem>, new()
    {
        /// <summary>
        /// The adapter reads this collection on every Count and indexer call, so changes to it show
        /// on the next layout pass.
        /// </summary>
        TCollection model;
        Activity context;
        int childResId;

        /// <summary>
        /// Initializes the base adapter.
        /// </summary>
        /// <param name="context">The parent activity.</param>
        /// <param name="model">The model collection.</param>
        /// <param name="childResId">The child view.</param>
        public ObservableCollectionAdapter(Activity context, TCollection model, int childResId)
        {
            this.context = context;
            this.model = model;
            this.childResId = childResId;
        }

        /// <inheritdoc/>
        public override TItem this[int position] => model.ElementAt(position);

        /// <inheritdoc/>
        public override int Count => model.Count;

        /// <inheritdoc/>
        public override long GetItemId(int position) => position;

        /// <inheritdoc/>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A null convertView means Android has no recycled row, so one is inflated; passing
            // false leaves attaching it to the list view.
            convertView = convertView ?? context.LayoutInflater.Inflate(childResId, parent, false);
            // Recycled rows keep the previous item's content, so every call rebinds the row to the
            // item at this position.
            convertView.ResetViewUI<TViewHolder, TItem>(this[position], null);
            return convertView;
        }
    }
}
