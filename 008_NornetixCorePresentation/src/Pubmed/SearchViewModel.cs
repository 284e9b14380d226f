/*
 * Drives a PubMed search screen that pages results through an InfiniteCollection and exposes its
 * events, totals and items to the view. Initialize must run before any other member, since the
 * events and paging all go through the collection it creates. Search(string) debounces input: each
 * call cancels the pending AsyncAction, stores the query, then runs the delayed reset-and-refresh.
 * The collection pulls pages through the private Search(TakeOptions, ct), which reads the stored
 * query. State round-trips through Payload, and the screen reports an analytics name.
 */
using Nornetix.Core.BusinessLogic.Pubmed;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Pubmed;

public class SearchViewModel : PayloadedViewModel<SearchViewModel.Payload>, IInfiniteCollection<SearchResultItem>, IScreen, ITrackable
{
    public class Payload
    {
        public int ChunkSize { get; set; }
        public string Query;
        public InfiniteCollection<SearchResultItem>.Payload Articles;
    }

    protected readonly IPubmedService _service;

    private InfiniteCollection<SearchResultItem> _collection;
    private string _query;
    private int _chunkSize;
    /// <summary>
    /// The debounce wait in milliseconds, set by Initialize and not saved in the payload.
    /// </summary>
    private int _searchDelay;
    private AsyncAction _searchAction;

    public SearchViewModel(IPubmedService service)
    {
        _service = service;
        _searchAction = new AsyncAction(Search);
    }

    internal void Initialize(int chunkSize, int delay = 800)
    {
        _query = null;
        _searchDelay = delay;
        _chunkSize = chunkSize;
        // Replaces any earlier collection, so handlers attached to the old one are not carried
        // over.
        _collection = InfiniteCollection.Keyed<SearchResultItem>(Search, _chunkSize);
    }

    public async Task Search(string query)
    {
        // Cancelling before storing the new query means a delay that is still pending from an
        // earlier keystroke never refreshes with stale input.
        _searchAction.Cancel();
        _query = query;

        await _searchAction.Execute();
    }

    protected async Task Search(CancellationToken ct)
    {
        StopLoading();
        // Clearing immediately means old results disappear while the delay runs.
        _collection.Reset();

        // Task.Delay throws if the token is cancelled during the wait. The check below covers a
        // cancellation that arrives just after the delay ends.
        await Task.Delay(_searchDelay, ct);

        if (!ct.IsCancellationRequested)
        {
            await Refresh();
        }
    }

    public async Task Refresh()
    {
        await _collection.Refresh();
    }

    private async Task<TakeResult<SearchResultItem>> Search(TakeOptions options, CancellationToken ct)
    {
        // A null or empty query yields an empty page with Total 0 without calling the service.
        if (string.IsNullOrEmpty(_query))
        {
            return await Task.FromResult(new TakeResult<SearchResultItem>() { Items = new List<SearchResultItem>(), Total = 0 });
        }

        return await _service.Search(_query, options, ct);
    }

    public event EventHandler LoadingStarted
    {
        // These events forward straight to the current collection, so subscribing before
        // Initialize fails on a null collection.
        add => _collection.LoadingStarted += value;
        remove => _collection.LoadingStarted -= value;
    }

    public event EventHandler LoadingEnded
    {
        add => _collection.LoadingEnded += value;
        remove => _collection.LoadingEnded -= value;
    }

    public event EventHandler RefreshStarted
    {
        add => _collection.RefreshStarted += value;
        remove => _collection.RefreshStarted -= value;
    }

    public event EventHandler RefreshEnded
    {
        add => _collection.RefreshEnded += value;
        remove => _collection.RefreshEnded -= value;
    }

    public IValueContainer<int?> Total => _collection.Total;

    public IDynamicCollection<SearchResultItem> Items => _collection.Items;

    public bool HasMore => _collection.HasMore;

    public async Task GetMore()
    {
        await _collection.GetMore();
    }

    public void Reset()
    {
        _collection.Reset();
    }

    public bool IsEmpty()
    {
        return _collection.IsEmpty();
    }

    public void StopLoading()
    {
        _collection.StopLoading();
    }

    protected override Payload GetPayloadObject()
    {
        return new Payload()
        {
            Query = _query,
            ChunkSize = _chunkSize,
            Articles = _collection.GetPayloadObject()
        };
    }

    protected override void SetPayloadObject(Payload payload)
    {
        // Restoring always uses the default 800 ms delay, because the delay is not part of the
        // payload.
        Initialize(payload.ChunkSize);

        // The query is set after Initialize because Initialize clears it to null.
        _query = payload.Query;
        _collection.SetPayloadObject(payload.Articles);
    }

    public Screen GetScreenInfo()
    {
        return new Screen()
        {
            Name = Nornetix.Core.Infrastructure.Resources.Analytics.PubmedSearch
        };
    }
}
