/*
 * Displays a list in a RecyclerView, with an optional header before the items and footer after
 * them. Items can be reordered by long-press dragging. The adapter keeps its own copy of the
 * source; drag moves change that copy, and the drop publishes it through Reordered. Source changes
 * reload the copy, except while a drag is in progress. All adapter positions include the header,
 * so item indexes are the position minus Offset.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data.SimpleList;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls;

/// <summary>
/// A list of cells, between an optional header and footer, whose items the user reorders by
/// dragging (long press); when an item is dropped, Reordered gives the items in their new order.
/// The list follows the source while no drag is going on.
/// </summary>
public class ReorderableTableView<T> : RecyclerView
{
    private readonly TableAdapter adapter;
    private readonly Subject<IEnumerable<T>> reordered = new();

    public ReorderableTableView(Context context, TableViewConfig<T> config) : base(context)
    {
        adapter = new TableAdapter(config, this);
        SetLayoutManager(new LinearLayoutManager(context));
        SetAdapter(adapter);

        // Only item rows accept a dragged item. Header and footer positions are refused, so an
        // item can't be dropped outside the item range.
        var callback = new CustomItemTouchHelper(adapter)
        {
            CanHandleMoveTo = position => adapter.IsItemPosition(position),
            RecyclerHasHeader = () => config.Header != null
        };
        callback.SetLongPressDragEnabled(true);
        new ItemTouchHelper(callback).AttachToRecyclerView(this);

        // Changes are followed through whichever notification the source offers. A source with
        // neither is read once, when the adapter is built.
        switch (config.Source)
        {
            case INotifyCollectionChanged observable:
                NotifyCollectionChangedEventHandler reload = (s, e) => adapter.Reload();
                observable.CollectionChanged += reload;
                // The event handler is removed when the config's scope is disposed. Without a
                // scope it stays attached.
                config.Subscriptions?.Add(Disposable.Create(() => observable.CollectionChanged -= reload));
                break;
            case IReactiveEnumerable<T> reactive:
                reactive.ObserveChanged().Subscribe(_ => adapter.Reload()).InScopeOf(config.Subscriptions);
                break;
        }
    }

    public IObservable<IEnumerable<T>> Reordered => reordered;

    private class TableAdapter : Adapter, IItemTouchHelperAdapter, IReorderableRecyclerViewAdapter
    {
        private const int HeaderType = 1;
        private const int ItemType = 0;
        private const int FooterType = 2;

        private readonly TableViewConfig<T> config;
        private readonly ReorderableTableView<T> owner;
        private readonly Dictionary<ViewHolder, ITableViewCellWithViewModel<T>> cells = new();
        private List<T> items;
        private bool reordering;

        public TableAdapter(TableViewConfig<T> config, ReorderableTableView<T> owner)
        {
            this.config = config;
            this.owner = owner;
            // A snapshot copy; a null source gives an empty list.
            items = config.Source?.ToList() ?? new List<T>();
        }

        public bool IsReorderEnabled => true;

        private int Offset => config.Header != null ? 1 : 0;

        /// <summary>
        /// Example: a header, 3 items and a footer give 5 positions. Items then sit at positions 1
        /// to 3.
        /// </summary>
        public override int ItemCount => Offset + items.Count + (config.Footer != null ? 1 : 0);

        public bool IsItemPosition(int position) => position >= Offset && position < Offset + items.Count;

        public void Reload()
        {
            // A reload during a drag would replace the list being rearranged, so it is skipped.
            if (reordering)
                return;

            items = config.Source?.ToList() ?? new List<T>();
            NotifyDataSetChanged();
        }

        /// <summary>
        /// With a header, position 0 is the header. Positions in the item range are items, and
        /// anything after them is the footer.
        /// </summary>
        public override int GetItemViewType(int position) =>
            config.Header != null && position == 0 ? HeaderType : IsItemPosition(position) ? ItemType : FooterType;

        public override ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch (viewType)
            {
                case HeaderType:
                    // The header and footer are single view holders given by the config and handed
                    // out as they are. They are not in cells, so binding leaves them unchanged.
                    return config.Header;
                case FooterType:
                    return config.Footer;
                default:
                    var cell = config.CreateCell();
                    // The cell is recorded under its view holder so OnBindViewHolder can find it
                    // and pass it an item.
                    cells[cell.Self] = cell;
                    return cell.Self;
            }
        }

        public override void OnBindViewHolder(ViewHolder holder, int position)
        {
            if (cells.TryGetValue(holder, out var cell) && IsItemPosition(position))
                cell.Set(items[position - Offset]);
        }

        public void OnItemMove(int fromPosition, int toPosition)
        {
            // Adapter positions become list indexes. Example with a header: moving 1 to 3 removes
            // items[0] and inserts it at index 2.
            var item = items[fromPosition - Offset];
            items.RemoveAt(fromPosition - Offset);
            items.Insert(toPosition - Offset, item);
            NotifyItemMoved(fromPosition, toPosition);
        }

        public void ReorderStarted() => reordering = true;

        public void ReorderEnded()
        {
            reordering = false;
            // A copy is published, so later moves do not change what subscribers received.
            owner.reordered.OnNext(items.ToList());
        }
    }
}
