/*
 * Pages items into a store one chunk at a time through a caller-supplied loader, while an engine
 * decides which chunk to request next and whether more remain. LoadMore appends the next chunk,
 * and Refresh fetches the first chunk and replaces the stored items. Both run as cancellable
 * AsyncOperations. Both update Total when the loader reports one and raise EndReached once the
 * engine reports no more. The extension methods start a first load only when the list is empty and
 * neither operation is running.
 */
using Nornetix.Core.Data.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Common;

public class InfiniteCollectionEx<T> : IInfiniteCollectionEx<T>
{
    /// <summary>
    /// Store used when the constructor gets no store; it appends to or replaces a
    /// SimpleDynamicCollection.
    /// </summary>
    private class DefaultStore : IInfiniteCollectionStore<T>
    {
        public void Append(IEnumerable<T> items) => collection.AddRange(items);
        public void Set(IEnumerable<T> items) => collection.Load(items);
        public void Clear() => collection.Clear();
        public IDynamicCollection<T> Items => collection;

        private readonly SimpleDynamicCollection<T> collection = [];
    }

    private readonly ChunkLoadingDelegate<T> _chunkLoader;
    private readonly IInfiniteCollectionEngine<T> _engine;
    private readonly IInfiniteCollectionStore<T> _store;
    private readonly ManualValueContainer<int?> _total;
    private readonly AsyncOperation _loadMore;
    private readonly AsyncOperation _refresh;

    public IValueContainer<int?> Total => _total;
    public IDynamicCollection<T> Items => _store.Items;
    public bool HasMore => _engine.HasMore();
    public IAsyncOperation LoadMore => _loadMore;
    public IAsyncOperation Refresh => _refresh;
    public event EventHandler EndReached;

    public InfiniteCollectionEx(
        ChunkLoadingDelegate<T> chunkLoader,
        IInfiniteCollectionEngine<T> engine,
        IInfiniteCollectionStore<T> store = null)
    {
        _chunkLoader = chunkLoader;
        _engine = engine;
        _total = new ManualValueContainer<int?>();
        _store = store ?? new DefaultStore();
        _loadMore = new AsyncOperation(token => DoLoadMore(token));
        _refresh = new AsyncOperation(token => DoRefresh(token));
    }

    public void SetTotal(int? total) => _total.Set(total);

    /// <summary>
    /// Zero items with more chunks pending does not count as empty.
    /// </summary>
    public bool IsEmpty() => Items.Count == 0 && !HasMore;
    public int Count => Items.Count;

    public void StopLoading()
    {
        _loadMore.Cancel();
        _refresh.Cancel();
    }

    /// <summary>
    /// Loading stops first, then the engine's paging state and the items are cleared.
    /// </summary>
    public void Reset()
    {
        StopLoading();
        _engine.Reset();
        _store.Clear();
    }

    public void Reorder(Func<IEnumerable<T>, IEnumerable<T>> reorder)
    {
        IEnumerable<T> ReorderFailSafe()
        {
            // Snapshot taken before calling back; if the callback throws, the snapshot is set back
            // unchanged.
            var result = Items.ToArray();
            try
            {
                return reorder(result);
            }
            catch
            {
                return result;
            }
        }
        _store.Set(ReorderFailSafe());
    }

    private async Task DoLoadMore(CancellationToken ct)
    {
        if (!_engine.HasMore()) return;
        var chunkOptions = _engine.NextChunkTakeOptions();
        var result = await _chunkLoader(chunkOptions, ct);
        // A result that arrives after cancellation is dropped, so the engine and store stay
        // untouched.
        if (ct.IsCancellationRequested) return;
        _engine.ResultTaken(result);
        _store.Append(result.Items);
        // A null Total keeps the previously known total.
        if (result.Total is not null) _total.Set(result.Total);
        if (!_engine.HasMore()) EndReached?.Invoke(this, EventArgs.Empty);
    }

    private async Task DoRefresh(CancellationToken ct)
    {
        // The first chunk is fetched before anything is reset, so the current items stay in place
        // until new data arrives.
        var result = await _chunkLoader(_engine.FirstChunkTakeOptions(), ct);
        if (ct.IsCancellationRequested) return;
        // Cancels LoadMore so an older chunk is not appended after the store is replaced, then
        // restarts the engine from this result.
        _loadMore.Cancel();
        _engine.Reset();
        _engine.ResultTaken(result);
        _store.Set(result.Items);
        if (result.Total is not null) _total.Set(result.Total);
        if (!_engine.HasMore()) EndReached?.Invoke(this, EventArgs.Empty);
    }

    public T this[int index]
    {
        get => Items[index];
        // The setter only works if the store's collection implements IList<T>.
        set => ((IList<T>)Items)[index] = value;
    }
}

public static class InfiniteCollectionExtensions
{
    public static bool TriggerLoadingIfNeeded<T>(this InfiniteCollectionEx<T> collection)
    {
        // Returns true only when it started a load, which needs no running operation, no items and
        // more to fetch.
        if (collection.Refresh.IsRunning.Value) return false;
        if (collection.LoadMore.IsRunning.Value) return false;
        if (collection.Count == 0 && collection.HasMore)
        {
            collection.LoadMore.Execute();
            return true;
        }
        return false;
    }

    public static void Reload<T>(this InfiniteCollectionEx<T> collection)
    {
        collection.Reset();
        collection.TriggerLoadingIfNeeded();
    }

    public static ActiveInfiniteCollectionExWrapper<T> AsActiveObject<T>(this InfiniteCollectionEx<T> collection) =>
        new(collection);

    /// <summary>
    /// Unlike TriggerLoadingIfNeeded, this loads whenever more exist, whatever the item count.
    /// </summary>
    public static void LoadMoreIfAny(this IInfiniteCollectionEx collection)
    {
        if (collection.HasMore)
            collection.LoadMore.ExecuteIfNotRunning();
    }
}
