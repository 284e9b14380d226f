/*
 * Refreshes the stored specialty list whenever the repository's items revision differs from the
 * revision the specialties were last built from, then raises SpecialtiesUpdate with the new list.
 * RequestAggregation allows only one run at a time, and a request that arrives during a run is
 * dropped, not queued.
 */
using Nornetix.Core.Http;
namespace Nornetix.Core.BusinessLogic.PassPeak;

public class SpecialtiesUpdateEventArgs : EventArgs
{
    public IList<Data.PassPeak.SpecialtyItem> Specialties { get; set; }
}

public class AggregationEngine
{
    private readonly string _tenant;
    private readonly IApiService _api;
    private readonly IRepository _repository;

    public event EventHandler<SpecialtiesUpdateEventArgs> SpecialtiesUpdate;

    private readonly object _lock = new();
    /// <summary>
    /// Starts as an already completed task, so the first request always launches a run. A faulted
    /// run also counts as completed, so one failure does not block later requests.
    /// </summary>
    private Task _aggregating = Task.FromResult(0);

    public AggregationEngine(string tenant, IApiService api, IRepository repository)
    {
        _tenant = tenant;
        _api = api;
        _repository = repository;
    }

    public void RequestAggregation()
    {
        lock (_lock)
        {
            if (_aggregating.IsCompleted)
            {
                _aggregating = Aggregate();
            }
        }
    }

    private async Task Aggregate()
    {
        var specialtiesRevision = await _repository.GetSpecialtiesRevision().ConfigureAwait(false);
        var itemsRevision = await _repository.GetItemsRevision().ConfigureAwait(false);
        if (specialtiesRevision != itemsRevision)
        {
            var response = await _api.PassPeak.Specialties(_tenant, CancellationToken.None).ConfigureAwait(false);
            await _repository.PutSpecialties(response).ConfigureAwait(false);
            // The revision is written only after PutSpecialties returns. If the fetch or the store
            // throws, the revisions stay unequal and the next run tries again.
            await _repository.SetSpecialtiesRevision(itemsRevision).ConfigureAwait(false);
            SpecialtiesUpdate?.Invoke(this, new SpecialtiesUpdateEventArgs{ Specialties = response });
        }
    }
}
