/*
 * Asks an infinite collection to load more once a LinearLayoutManager shows its last item. Other
 * layout managers are ignored.
 */
using System;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.UI.Droid.Helpers
{
    public class InfiniteCollectionScrollListener : RecyclerView.OnScrollListener
    {
        private readonly IInfiniteCollectionEx collection;

        public InfiniteCollectionScrollListener(IInfiniteCollectionEx collection)
        {
            this.collection = collection;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            if (recyclerView.GetLayoutManager() is LinearLayoutManager layoutManager)
            {
                int itemCount = layoutManager.ItemCount;
                var lastVisibleItemPosition = layoutManager.FindLastVisibleItemPosition();
                // With no items, itemCount - 1 is -1, so the check also passes.
                if (lastVisibleItemPosition >= itemCount - 1)
                {
                    // Posting runs the load after the current scroll callback. Every scroll event
                    // at the end posts another call.
                    recyclerView.Post(new Action(() => collection.LoadMoreIfAny()));
                }
            }
        }
    }
}
