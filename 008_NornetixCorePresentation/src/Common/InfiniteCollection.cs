/*
 * Builds a list that is loaded chunk by chunk. The engine decides the take options for each
 * request and whether more data remains, and the chunk-loader delegate fetches each chunk. GetMore
 * appends the next chunk to Items. Refresh loads the first chunk again, resets the engine and
 * replaces Items with that result. Total is updated whenever a result carries a count, and the
 * payload methods snapshot and restore Total and Items.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Common;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Common;

[Obsolete("Use InfiniteCollectionEx<T> instead")]
public class InfiniteCollection<T> : PayloadedObject<InfiniteCollection<T>.Payload>, IInfiniteCollection<T>
{
    private readonly ChunkLoadingDelegate<T> _chunkLoader;
    private readonly IInfiniteCollectionEngine<T> _engine;
    private readonly AsyncAction<TakeResult<T>> _loading;
    private readonly SimpleDynamicCollection<T> _items;
    private readonly ManualValueContainer<int?> _total;
    private readonly AsyncAction<TakeResult<T>> _reloading;
    public IValueContainer<int?> Total => _total;
    public IDynamicCollection<T> Items => _items;

    public bool HasMore => _engine.HasMore();
    public event EventHandler? LoadingStarted;
    public event EventHandler? LoadingEnded;
    public event EventHandler? RefreshStarted;
    public event EventHandler? RefreshEnded;
    public bool IsLoading { get; private set; }
    public bool IsRefreshing { get; private set; }

    /// <summary>
    /// Starts out completed. The refresh handler swaps it for a task that completes only at the end
    /// of its apply step, and GetMore awaits it before deciding whether to load.
    /// </summary>
    private Task _wait = Task.FromResult(0);
    public InfiniteCollection(ChunkLoadingDelegate<T> chunkLoader, IInfiniteCollectionEngine<T> engine)
    {
        _chunkLoader = chunkLoader;
        _engine = engine;
        _total = new ManualValueContainer<int?>();
        _items = new SimpleDynamicCollection<T>();

        // The engine sees the result before its items are appended, so HasMore already reflects
        // this chunk. A missing Total leaves the previous count in place, and failures are
        // rethrown.
        _loading = new AsyncAction<TakeResult<T>>(Load).Done(x =>
        {
            IsLoading = false;
            _engine.ResultTaken(x);
            _items.AddRange(x.Items);
            if (x.Total is not null)
                _total.Set(x.Total);
        }).Always(() =>
        {
            IsLoading = false;
            LoadingEnded?.Invoke(this, EventArgs.Empty);
        }).Fail(e => throw e);

        _reloading = new AsyncAction<TakeResult<T>>(Reload).Done(x =>
        {
            IsRefreshing = false;
            var wait = new TaskCompletionSource<object?>();
            _wait = wait.Task;
            // The load action is cancelled and the engine reset before the first chunk is fed in,
            // so the skip position counts from the refreshed result rather than from the old
            // pages.
            _loading.Cancel();
            _engine.Reset();

            _engine.ResultTaken(x);
            // Refreshed items go through Load rather than the AddRange used for later chunks.
            _items.Load(x.Items);
            if (x.Total is not null)
                _total.Set(x.Total);
            wait.SetResult(null);
        }).Always(() =>
        {
            IsRefreshing = false;
            RefreshEnded?.Invoke(this, EventArgs.Empty);
        }).Fail(e => throw e);
    }

    /// <summary>
    /// Once the engine reports no more data, further calls still await _wait but start no request.
    /// </summary>
    public async Task GetMore()
    {
        await _wait;
        if (HasMore)
            await _loading.Execute();
    }

    public async Task Refresh() => await _reloading.Execute();

    private Task<TakeResult<T>> Load(CancellationToken ct)
    {
        // IsLoading and LoadingStarted are set before the options are taken from the engine, so
        // listeners see the state even if the loader delegate throws.
        IsLoading = true;
        LoadingStarted?.Invoke(this, EventArgs.Empty);
        var options = _engine.NextChunkTakeOptions();
        return _chunkLoader(options, ct);
    }

    private Task<TakeResult<T>> Reload(CancellationToken ct)
    {
        IsRefreshing = true;
        RefreshStarted?.Invoke(this, EventArgs.Empty);
        return _chunkLoader(_engine.FirstChunkTakeOptions(), ct);
    }

    /// <summary>
    /// Runs synchronously: the engine returns to its start and Total becomes null, so the next
    /// GetMore requests from the beginning.
    /// </summary>
    public void Reset()
    {
        _loading.Cancel();
        _engine.Reset();
        _items.Clear();
        _total.Set(null);
    }

    /// <summary>
    /// A list that has not loaded yet is not empty, because HasMore is still true until a short or
    /// final chunk arrives.
    /// </summary>
    public bool IsEmpty() => Items.Count == 0 && !HasMore;

    public void StopLoading() => _loading.Cancel();

    public void SetTotal(int? total) => _total.Set(total);
    internal override Payload GetPayloadObject()
    {
        return new Payload
        {
            Total = _total.GetTypedPayload(),
            Items = _items.GetTypePayload()
        };
    }

    internal override void SetPayloadObject(Payload payload)
    {
        // Goes through ManualValueContainer.SetPayload, which writes the total without raising
        // Changed.
        _total.SetPayload(payload.Total);
        _items.SetTypedPayload(payload.Items);
    }

    public class Payload
    {
        public int? Total;
        public T[]? Items;
    }
}
