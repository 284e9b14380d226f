/*
 * Turns collection change events into RecyclerView adapter notifications. GetItemPositionAt maps a
 * collection index to an adapter position and is the identity by default, so adapters with extra
 * rows in front can shift it.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.UI.Droid.Helpers
{
    using Android.App;
    using AndroidX.RecyclerView.Widget;
    using System;
    using System.Linq;

    public class CollectionChangeHandler
    {
        private readonly RecyclerView.Adapter adapter;

        public CollectionChangeHandler(RecyclerView.Adapter adapter)
        {
            this.adapter = adapter;
        }

        public Func<int, int> GetItemPositionAt
        {
            get;
            set;
        } = index => index;
        public void OnCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            this.Handle(e);
        }

        public void Handle(CollectionChangeEventArgs e)
        {
            // Before the change event ignore.
            if (e.PreChange) return;

            if (e.Type == CollectionChangeType.Remove)
            {
                // Removals are reported as one contiguous range starting at the first affected
                // index.
                var count = e.AffectedItems.Count();
                this.adapter.NotifyItemRangeRemoved(this.GetItemPositionAt(e.AffectedItems.FirstOrDefault()), count);
                return;
            }

            if (e.Type == CollectionChangeType.Insert)
            {
                // Insertions are reported as one range that starts at the first affected index and
                // spans the number of indices. For example, indices 3, 4 and 5 with a header
                // offset of 1 notify 3 items from position 4.
                var indices = e.AffectedItems.ToArray();
                var startPosition = this.GetItemPositionAt(indices[0]);
                this.adapter.NotifyItemRangeInserted(startPosition, indices.Length);
                return;
            }

            // Any other change type refreshes the whole list.
            this.adapter.NotifyDataSetChanged();
        }
    }
}
