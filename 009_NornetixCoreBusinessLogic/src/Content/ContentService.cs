/*
 * Forwards attribute, tag, summary and tagged-list calls to the HTTP content service for
 * Tenant.Current, which is read at each call, and publishes tag changes to observers. AddTag,
 * RemoveTag and SetTag each await the server call before pushing an ItemTag. If that call throws,
 * nothing is published. Notifications go through a synchronized subject that WatchTags exposes,
 * and they are built only while something is subscribed.
 */
using Nornetix.Core.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive.Subjects;
using System;
using Nornetix.Core.Data.Content;
using Nornetix.Core.BusinessLogic.Evidence;

namespace Nornetix.Core.BusinessLogic.Content
{
    public class ContentService : IContentService
    {
        private readonly IHttpContentService _service;
        private readonly Subject<ItemTag> tagNotifications;
        /// <summary>
        /// Subject.Synchronize serializes OnNext calls, which matters because ConfigureAwait(false)
        /// lets Notify run on any thread-pool thread.
        /// </summary>
        private readonly ISubject<ItemTag> syncedTagNotifications;

        public ContentService(IHttpContentService service)
        {
            _service = service;
            tagNotifications = new Subject<ItemTag>();
            syncedTagNotifications = Subject.Synchronize(tagNotifications);
        }

        public Task<ContentUserAttributes> GetAttibutes(ItemType itemType, string itemId, CancellationToken ct)
        {
            return _service.GetAttibutes(Tenant.Current, itemType, itemId, ct);
        }

        public async Task AddTag(ItemType itemType, string itemId, CancellationToken ct)
        {
            await _service.AddTag(Tenant.Current, itemType, itemId, ct).ConfigureAwait(false);
            Notify(itemId, itemType, true);
        }

        public async Task RemoveTag(ItemType itemType, string itemId, CancellationToken ct)
        {
            await _service.RemoveTag(Tenant.Current, itemType, itemId, ct).ConfigureAwait(false);
            Notify(itemId, itemType, false);
        }

        public async Task SetTag(ItemType itemType, string itemId, bool isTagged, CancellationToken ct)
        {
            // Picks AddTag or RemoveTag from isTagged and awaits whichever task was chosen, then
            // publishes the same flag.
            await (isTagged ? _service.AddTag(Tenant.Current, itemType, itemId, ct) : _service.RemoveTag(Tenant.Current, itemType, itemId, ct)).ConfigureAwait(false);
            Notify(itemId, itemType, isTagged);
        }

        public Task<Summary> GetSummary(CancellationToken ct)
        {
            return _service.GetSummary(Tenant.Current, ct);
        }

        public Task<TakeResult<ContentItem>> GetTaggedItems(ItemType itemType, TakeOptions options, CancellationToken ct)
        {
            return _service.GetTaggedItems(Tenant.Current, itemType, options, ct);
        }

        /// <summary>
        /// Subscribers attach through the synchronized wrapper, which forwards them to the inner
        /// subject that Notify checks for observers.
        /// </summary>
        public IObservable<ItemTag> WatchTags()
        {
            return syncedTagNotifications;
        }

        private void Notify(string itemId, ItemType itemType, bool isTagged)
        {
            // HasObservers is read on the raw Subject because the ISubject wrapper does not expose
            // it; with no subscriber, no ItemTag is allocated.
            if (this.tagNotifications.HasObservers)
            {
                var notification = new ItemTag(itemId, itemType, isTagged);
                syncedTagNotifications.OnNext(notification);
            }
        }
    }
    }
