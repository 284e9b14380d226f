using Nornetix.Core.Data.PassPeak;
using Nornetix.Core.Http;
namespace Nornetix.Core.BusinessLogic.PassPeak;

/// <summary>
/// Raised when a sync run has brought the stored items up to the server's revision.
/// </summary>
public class SyncEventArgs : EventArgs
{
}

/// <summary>
/// Carries one page of changed items as the server sent it.
/// </summary>
public class ItemsUpdateEventArgs : EventArgs
{
    public ItemsResponse Update { get; set; }
}

/// <summary>
/// Fetches the items changed since the stored items revision, page by page, stores them and
/// announces each page; the revision is stored only after all pages are stored.
/// </summary>
public class SyncEngine
{
    private readonly string _tenant;
    private readonly IApiService _api;
    private readonly IRepository _repository;

    public event EventHandler<ItemsUpdateEventArgs> ItemsUpdate;
    public event EventHandler<SyncEventArgs> Synced;

    private readonly object _lock = new();
    private Task _syncing = Task.FromResult(0);

    public SyncEngine(string tenant, IApiService api, IRepository repository)
    {
        _tenant = tenant;
        _api = api;
        _repository = repository;
    }

    /// <summary>
    /// A request arriving while a run is in progress is dropped, as in AggregationEngine.
    /// </summary>
    public void Sync()
    {
        lock (_lock)
        {
            if (_syncing.IsCompleted)
            {
                _syncing = SyncItems();
            }
        }
    }

    private async Task SyncItems()
    {
        var since = await _repository.GetItemsRevision().ConfigureAwait(false);
        ItemsResponse response;
        do
        {
            response = await _api.PassPeak.GetItems(_tenant, since, CancellationToken.None).ConfigureAwait(false);
            if (response.Items != null && response.Items.Count > 0)
            {
                await _repository.PutItems(response.Items).ConfigureAwait(false);
                ItemsUpdate?.Invoke(this, new ItemsUpdateEventArgs { Update = response });
            }

            // A partial page names where the next one starts.
            since = response.Next;
        }
        while (!string.IsNullOrEmpty(response.Next));

        await _repository.SetItemsRevision(response.Revision).ConfigureAwait(false);
        Synced?.Invoke(this, new SyncEventArgs());
    }
}
