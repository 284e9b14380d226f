/*
 * Wraps a paged collection so that starting or stopping the wrapper also starts or stops every
 * item that implements IActiveObject. Count, totals and the load operations are passed straight
 * through to the wrapped collection. Start subscribes to the collection's Changed event, so items
 * loaded or inserted while the wrapper is active get started, and items about to be cleared or
 * removed get stopped. Stop detaches that handler first, then stops the current items, and calls
 * the base Stop last.
 */
using System.Linq;

namespace Nornetix.Core.Presentation.Common
{
    /// <summary>
    /// Allows to start and stop collection and all its items (if they are IActiveObject)
    /// </summary>
    public class ActiveInfiniteCollectionExWrapper<T> : ActiveObject, IInfiniteCollectionEx
    {
        public InfiniteCollectionEx<T> Original { get; private set; }
        public IValueContainer<int?> Total => Original.Total;
        public bool HasMore => Original.HasMore;
        public IAsyncOperation LoadMore => Original.LoadMore;
        public IAsyncOperation Refresh => Original.Refresh;
        public ActiveInfiniteCollectionExWrapper(InfiniteCollectionEx<T> collection)
        {
            Original = collection;
        }

        public bool IsEmpty()
        {
            return Original.IsEmpty();
        }

        public int Count => Original.Count;

        public override void Start()
        {
            base.Start();
            // The items are copied to a list before the handler is attached, and the starting loop
            // then walks that fixed copy.
            var items = Original.Items.ToList();
            Original.Items.Changed += Items_Changed;
            foreach (var c in items)
            {
                (c as IActiveObject)?.Start();
            }
        }


        public override void Stop()
        {
            // Detaching first means no change event can start an item while the remaining items
            // are being stopped.
            Original.Items.Changed -= Items_Changed;
            foreach (var c in Original.Items)
            {
                (c as IActiveObject)?.Stop();
            }
            base.Stop();
        }

        private void Items_Changed(object sender, CollectionChangeEventArgs e)
        {
            // Changes that arrive while the wrapper is inactive are ignored, so an item inserted
            // then stays unstarted until the next Start.
            if (IsActive)
            {
                switch (e.Type)
                {
                    case CollectionChangeType.Load:
                        foreach (var c in Original.Items)
                        {
                            (c as IActiveObject)?.Start();
                        }
                        break;
                    case CollectionChangeType.Insert:
                        // AffectedItems are read as indexes into Original.Items, and each item at
                        // those indexes is started after the insert.
                        foreach (int item in e.AffectedItems)
                        {
                            (Original.Items[item] as IActiveObject)?.Start();
                        }
                        break;
                    // The WillClear and WillRemove cases stop items while they can still be
                    // reached in the collection by index.
                    case CollectionChangeType.WillClear:
                        foreach (var c in Original.Items)
                        {
                            (c as IActiveObject)?.Stop();
                        }
                        break;
                    case CollectionChangeType.WillRemove:
                        foreach (int item in e.AffectedItems)
                        {
                            (Original.Items[item] as IActiveObject)?.Stop();
                        }
                        break;
                }
            }
        }
    }
}
