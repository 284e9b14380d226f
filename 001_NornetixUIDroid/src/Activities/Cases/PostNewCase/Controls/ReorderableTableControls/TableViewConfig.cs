using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls;

/// <summary>
/// What a reorderable table shows: the items (Source), a cell for each (CreateCell), and an
/// optional header and footer cell.
/// </summary>
public class TableViewConfig<T>
{
    public CompositeDisposable Subscriptions { get; set; }

    public IEnumerable<T> Source { get; set; }

    public Func<ITableViewCellWithViewModel<T>> CreateCell { get; set; }

    public RecyclerView.ViewHolder Header { get; private set; }

    public RecyclerView.ViewHolder Footer { get; private set; }

    public TableViewConfig<T> WithHeader(RecyclerView.ViewHolder header)
    {
        Header = header;
        return this;
    }

    public TableViewConfig<T> WithFooter(RecyclerView.ViewHolder footer)
    {
        Footer = footer;
        return this;
    }
}
