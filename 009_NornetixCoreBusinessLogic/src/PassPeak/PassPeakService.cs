/*
 * Exposes PassPeak items and specialties as observables over one repository and API client. The
 * constructor builds a SyncEngine and an AggregationEngine on the same tenant, API and repository,
 * and links them so each Synced event requests an aggregation. Item reads combine the local cache,
 * a remote fetch and the sync engine's ItemsUpdate events. Specialty reads combine the repository
 * with the aggregation engine's SpecialtiesUpdate events.
 */
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Nornetix.Core.Data.PassPeak;
using Nornetix.Core.Http;
namespace Nornetix.Core.BusinessLogic.PassPeak;

internal class PassPeakService : IPassPeakService
{
    private readonly string _tenant;
    private readonly IApiService _api;
    private readonly IRepository _repository;

    private readonly SyncEngine _syncEngine;
    private readonly AggregationEngine _aggregationEngine;

    public PassPeakService(string tenant, IApiService api, IRepository repository)
    {
        _tenant = tenant;
        _api = api;
        _repository = repository;

        _syncEngine = new SyncEngine(_tenant, _api, _repository);
        _aggregationEngine = new AggregationEngine(_tenant, _api, _repository);

        // ObserveOn moves RequestAggregation onto the task pool, so the Synced handler returns
        // without taking the aggregation lock itself.
        Observable
            .FromEventPattern<SyncEventArgs>(h => _syncEngine.Synced += h, h => _syncEngine.Synced -= h)
            .ObserveOn(TaskPoolScheduler.Default)
            .Subscribe(_ => _aggregationEngine.RequestAggregation());
    }

    /// <summary>
    /// Emits the cached item if there is one, then the remote item, then live updates. With a cache
    /// hit, a failed remote fetch is ignored and watching starts anyway. Without one, the fetch
    /// gets two attempts and a second failure reaches the subscriber. Replay(1).RefCount() shares
    /// one pipeline among subscribers of the returned observable and gives late joiners the latest
    /// item.
    /// </summary>
    public IObservable<Item> GetAndWatchItem(string itemId) =>
        Observable.Create((IObserver<Item> o) =>
            {
                var cached = false;
                var subscription = new CompositeDisposable();

                // сначала выдаём кеш, если есть, последующие изменения подписаться
                var cachedFirst = GetLocalItem(itemId)
                    .Where(x => x != null)
                    .Subscribe(item =>
                    {
                        cached = true;
                        o.OnNext(item);
                    }, () =>
                    {
                        var stream = (cached
                            ? GetRemoteItem(itemId).OnErrorResumeNext(WatchItem(itemId))
                            : GetRemoteItem(itemId).Retry(2).Concat(WatchItem(itemId))).Subscribe(o);

                        // If the subscriber has already disposed, CompositeDisposable.Add disposes
                        // this stream at once.
                        subscription.Add(stream);
                    });

                subscription.Add(cachedFirst);

                return subscription;
            })
            .Replay(1)
            .RefCount();

    public IObservable<Item> WatchItem(string itemId) =>
        Observable
            .FromEventPattern<ItemsUpdateEventArgs>(h => _syncEngine.ItemsUpdate += h, h => _syncEngine.ItemsUpdate -= h)
            .SelectMany(x => x.EventArgs.Update.Items)
            .Where(x => x.ItemId == itemId);

    public IObservable<Item[]> WatchItems(IEnumerable<string> identifiers)
    {
        // The set is copied when WatchItems is called, so later changes to the identifiers source
        // are not seen. Updates with no matching item are dropped.
        var set = new HashSet<string>(identifiers);
        return Observable
            .FromEventPattern<ItemsUpdateEventArgs>(h => _syncEngine.ItemsUpdate += h, h => _syncEngine.ItemsUpdate -= h)
            .Select(x => x.EventArgs.Update.Items.Where(i => set.Contains(i.ItemId)).ToArray())
            .Where(x => x.Length != 0);
    }

    public IObservable<IDictionary<string, Item>> GetItems(IEnumerable<string> identifiers) =>
        Observable
            .FromAsync(() => _repository.GetItems(identifiers));

    /// <summary>
    /// A missing specialty becomes a placeholder that carries only its id, so subscribers always
    /// get a first value before updates.
    /// </summary>
    public IObservable<SpecialtyItem> GetAndWatchSpecialty(string specialtyId) =>
        Observable.Concat(
                Observable.FromAsync(() => _repository.GetSpecialty(specialtyId))
                    .Select(x => x ?? new SpecialtyItem { SpecialtyId = specialtyId }),
                WatchSpecialty(specialtyId));

    public IObservable<SpecialtyItem> WatchSpecialty(string specialtyId) =>
        Observable
            .FromEventPattern<SpecialtiesUpdateEventArgs>(h => _aggregationEngine.SpecialtiesUpdate += h, h => _aggregationEngine.SpecialtiesUpdate -= h)
            .SelectMany(x => x.EventArgs.Specialties)
            .Where(x => x.SpecialtyId == specialtyId);

    public void Sync() => _syncEngine.Sync();

    private IObservable<Item> GetRemoteItem(string itemId) =>
        Observable.FromAsync(() => _api.PassPeak.GetItem(_tenant, itemId, CancellationToken.None));

    private IObservable<Item> GetLocalItem(string itemId) => Observable.FromAsync(() => _repository.GetItem(itemId));
}
