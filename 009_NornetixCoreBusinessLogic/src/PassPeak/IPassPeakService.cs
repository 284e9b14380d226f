using Nornetix.Core.Data.PassPeak;

namespace Nornetix.Core.BusinessLogic.PassPeak
{
    /// <summary>
    /// Observables here keep items and specialties synced. The Get methods complete after the first
    /// result; the Watch methods run until unsubscribed.
    /// </summary>
    public interface IPassPeakService
    {
        /// <summary>
        /// Gets the requested item and watches it, so that all specialty items and the specialty of the passed item are kept up-to-date;
        /// completes after the requested item is received.
        /// </summary>
        /// <returns>An observable of a single <see cref="Item"/>.</returns>
        IObservable<Item> GetAndWatchItem(string itemId);

        /// <summary>
        /// Watches the requested item, so that all specialty items and the specialty of the passed item are kept up-to-date;
        /// Does not complete unless unsubscribed.
        /// </summary>
        /// <returns>An observable of a single <see cref="Item"/>.</returns>
        IObservable<Item> WatchItem(string itemId);

        /// <summary>
        /// Watches the specified items, so that they and the specialty of each of them are kept up-to-date;
        /// Does not complete unless unsubscribed.
        /// </summary>
        /// <returns>An observable of the newly received chunks of items (not the entire specialty's items).</returns>
        IObservable<Item[]> WatchItems(IEnumerable<string> identifiers);

        /// <summary>
        /// Gets the specified items and watches them, so that all specialty items of all passed items and their specialty are kept up-to-date;
        /// completes after all requested items are received.
        /// </summary>
        IObservable<IDictionary<string, Item>> GetItems(IEnumerable<string> identifiers);

        /// <summary>
        /// Gets the requested specialty and watches it, so that all specialty's items are kept up-to-date;
        /// completes after the requested specialty is received.
        /// </summary>
        IObservable<SpecialtyItem> GetAndWatchSpecialty(string specialtyId);

        /// <summary>
        /// Watches the requested specialty, so that all specialty's items are kept up-to-date;
        /// does not complete unless unsubscribed.
        /// </summary>
        IObservable<SpecialtyItem> WatchSpecialty(string specialtyId);

        /// <summary>
        /// Synchronize everything kept up-to-date with a server;
        /// needs to be done when users name and member id changed.
        /// </summary>
        void Sync();
    }
}
