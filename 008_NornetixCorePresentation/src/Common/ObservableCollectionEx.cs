/*
 * Extends ObservableCollection so that bulk edits change the inner Items list directly and then
 * raise the Count, indexer and collection notifications once, rather than once per item.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Nornetix.Core.Presentation.Common
{
    /// <summary>
    /// Observable collection with range changes: each range call raises one change event, and Set
    /// replaces all items with a single Reset.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> items)
            : base(items)
        {
        }

        public void Set(IEnumerable<T> items)
        {
            CheckReentrancy();
            // The input is copied first, so a lazy query over this same collection is fully read
            // before Clear empties it.
            var list = items.ToList();
            Items.Clear();
            foreach (var item in list)
            {
                Items.Add(item);
            }
            // Reset is raised even when the new list is empty.
            RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void AddRange(IEnumerable<T> items)
        {
            InsertRange(Count, items);
        }

        public void InsertRange(int index, IEnumerable<T> items)
        {
            CheckReentrancy();
            var list = items.ToList();
            // An empty range raises no events at all.
            if (list.Count == 0)
            {
                return;
            }
            // Inserting at index plus i keeps the given order: inserting [x, y] at 2 puts x at 2
            // and y at 3.
            for (var i = 0; i < list.Count; i++)
            {
                Items.Insert(index + i, list[i]);
            }
            RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (IList)list, index));
        }

        public void RemoveRange(int index, int count)
        {
            CheckReentrancy();
            if (count == 0)
            {
                return;
            }
            var removed = new List<T>(count);
            // Each pass removes at the same index because later items shift down. Removing 2 from
            // index 1 of [a, b, c, d] takes b, then c.
            for (var i = 0; i < count; i++)
            {
                removed.Add(Items[index]);
                Items.RemoveAt(index);
            }
            RaiseChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, (IList)removed, index));
        }

        private void RaiseChanged(NotifyCollectionChangedEventArgs args)
        {
            // These are the same three notifications, in the same order, that ObservableCollection
            // raises for a single change: Count, then the indexer "Item[]", then the collection
            // event.
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(args);
        }
    }
}
