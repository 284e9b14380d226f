using System;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.UI.Droid.Adapters.Base
{
    /// <summary>
    /// Specifies an adapter for lightweight items inside an <see cref="InfiniteCollectionEx{T}" />.
    /// </summary>
    /// <typeparam name="TItem">The item data.</typeparam>
    /// <typeparam name="TViewModel">The type of the model collection.</typeparam>
    /// <typeparam name="TViewHolder">The view holder to initialize new items.</typeparam>
    public class InfiniteCollectionExAdapter<TItem, TViewModel, TViewHolder> : DynamicCollectionAdapter<TItem, TViewHolder>
        where TViewModel : InfiniteCollectionEx<TItem>
        where TViewHolder : Java.Lang.Object, IViewHolder<TItem>, new()
    {
        /// <summary>
        /// Initializes the adapter.
        /// </summary>
        /// <param name="collection">The collection</param>
        /// <param name="childLayoutId">The list element view ID.</param>
        /// <param name="collectionSelector">The collection selector.</param>
        /// <param name="initHolder">Called once for each new view holder.</param>
        public InfiniteCollectionExAdapter(TViewModel collection, int childLayoutId, Func<TItem, bool> collectionSelector = null, Action<TViewHolder> initHolder = null) : base(collection.Items, childLayoutId, collectionSelector, initHolder)
        {
        }
    }
}
