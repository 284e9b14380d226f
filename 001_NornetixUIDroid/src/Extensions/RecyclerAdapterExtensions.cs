/*
 * Turns a collection-change event into the matching RecyclerView adapter notification, so only the
 * affected rows are rebound.
 */
using System.Collections.Specialized;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Extensions
{
    public static class RecyclerAdapterExtensions
    {
        public static void DispatchChange(this RecyclerView.Adapter adapter, NotifyCollectionChangedEventArgs change)
        {
            // For example, an Add at NewStartingIndex 3 with two new items notifies positions 3
            // and 4.
            if (change.Action == NotifyCollectionChangedAction.Add)
                adapter.NotifyItemRangeInserted(change.NewStartingIndex, change.NewItems.Count);

            else if (change.Action == NotifyCollectionChangedAction.Remove)
                adapter.NotifyItemRangeRemoved(change.OldStartingIndex, change.OldItems.Count);

            else if (change.Action == NotifyCollectionChangedAction.Move)
                adapter.NotifyItemMoved(change.OldStartingIndex, change.NewStartingIndex);

            else
                adapter.NotifyDataSetChanged(); // for anything else where sensible ranges cannot be retrieved
        }
    }
}
