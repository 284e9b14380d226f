/*
 * Reads and saves a user's progress on content items through the self-mastery HTTP service, naming
 * each item by a ComplexId. The public overloads pack their arguments into a private Data value
 * and all funnel into one private Save. That Save posts a SelfProgressRequest, publishes an
 * ItemProgress to Watch subscribers, and then asks the session's PassPeak to sync. The extension
 * methods pick the right overload from a ContentId's item type.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Common;
using Newtonsoft.Json;

namespace Nornetix.Core.BusinessLogic.SelfMastery
{
    public class SelfProgressRequest
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "progress")]
        public int Progress { get; set; }

        [JsonProperty(PropertyName = "isAutoUpdate")]
        public bool IsAutoUpdate { get; set; }

        /// <summary>
        /// This property has no JsonProperty, so it is serialized under its own name.
        /// </summary>
        public int? FlashCardSetId { get; set; }

        public void SetComplexId(ComplexId value)
        {
            Id = value.ToString();
        }

        /// <summary>
        /// Id is split on "|" with empty parts dropped, so "12|5|0" gives three parts and "a||b"
        /// gives two. A null or empty Id returns null.
        /// </summary>
        public ComplexId GetComplexId()
        {
            if (!string.IsNullOrEmpty(Id))
                return new ComplexId(Id.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries));

            return null;
        }
    }

    public class SelfProgressResult
    {
        [JsonProperty(PropertyName = "itemType")]
        public ItemType ItemType { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "progress")]
        public int Progress { get; set; }

        /// <summary>
        /// Uses the same rule as SelfProgressRequest.GetComplexId: split on "|", drop empty parts,
        /// and return null for a null or empty Id.
        /// </summary>
        public ComplexId GetComplexId()
        {
            if (!string.IsNullOrEmpty(Id))
                return new ComplexId(Id.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries));

            return null;
        }
    }

    public class SelfMasteryService : ISelfMasteryService
    {
        private readonly ISelfMasteryHttpService _service;
        /// <summary>
        /// The raw subject is kept for its HasObservers check. Values are pushed through the
        /// synchronized wrapper, so OnNext calls from different threads are serialized.
        /// </summary>
        private readonly Subject<ItemProgress> notifications;
        private readonly ISubject<ItemProgress> syncedNotifications;

        public SelfMasteryService(ISelfMasteryHttpService service)
        {
            _service = service;
            notifications = new Subject<ItemProgress>();
            syncedNotifications = Subject.Synchronize(notifications);
        }

        public Task<int> Get(int id, ItemType type)
        {
            return _service.Get(Tenant.Current, new ComplexId(id.ToString()), type, CancellationToken.None);
        }

        public Task<int> Get(int id, ItemType type, CancellationToken ct)
        {
            return _service.Get(Tenant.Current, new ComplexId(id.ToString()), type, ct);
        }

        /// <summary>
        /// A case addressed by Guid goes through the same Get, using the Guid's string form with
        /// ItemType.Case.
        /// </summary>
        public Task<int> GetCaseByGuid(Guid id)
        {
            return _service.Get(Tenant.Current, new ComplexId(id.ToString()), ItemType.Case, CancellationToken.None);
        }

        public Task<int> GetCaseByGuid(Guid id, CancellationToken ct)
        {
            return _service.Get(Tenant.Current, new ComplexId(id.ToString()), ItemType.Case, ct);
        }

        /// <summary>
        /// A skill step is identified by three parts in this order: topic, skill, step index.
        /// </summary>
        public Task<int> GetSkillStep(int topicId, int skillId, int stepIndex)
        {
            return _service.Get(Tenant.Current, new ComplexId(topicId.ToString(), skillId.ToString(), stepIndex.ToString()), ItemType.Skill, CancellationToken.None);
        }

        public Task<int> GetSkillStep(int topicId, int skillId, int stepIndex, CancellationToken ct)
        {
            return _service.Get(Tenant.Current, new ComplexId(topicId.ToString(), skillId.ToString(), stepIndex.ToString()), ItemType.Skill, ct);
        }

        /// <summary>
        /// Works like Save but sets IsAutoUpdate on the request.
        /// </summary>
        public Task<List<SelfProgressResult>> AutoUpdate(int id, ItemType type, int progress)
        {
            return Save(new Data { Id = new ComplexId(id), Type = type, Progress = progress, IsAutoUpdate = true }, CancellationToken.None);
        }

        public Task<List<SelfProgressResult>> Save(int id, ItemType type, int progress)
        {
            return Save(new Data { Id = new ComplexId(id), Type = type, Progress = progress }, CancellationToken.None);
        }

        public Task<List<SelfProgressResult>> Save(int id, ItemType type, int progress, CancellationToken ct)
        {
            return Save(new Data { Id = new ComplexId(id), Type = type, Progress = progress }, ct);
        }

        public Task<List<SelfProgressResult>> SaveSkillStep(int topicId, int skillId, int stepIndex, int progress)
        {
            return Save(new Data { Id = new ComplexId(topicId.ToString(), skillId.ToString(), stepIndex.ToString()), Type = ItemType.Skill, Progress = progress }, CancellationToken.None);
        }

        public Task<List<SelfProgressResult>> SaveSkillStep(int topicId, int skillId, int stepIndex, int progress, CancellationToken ct)
        {
            return Save(new Data { Id = new ComplexId(topicId.ToString(), skillId.ToString(), stepIndex.ToString()), Type = ItemType.Skill, Progress = progress }, ct);
        }

        /// <summary>
        /// Card mastery is stored as progress for ItemType.Card, and cardSetId is sent as
        /// FlashCardSetId.
        /// </summary>
        public Task<List<SelfProgressResult>> SetCardMastery(int cardId, int mastery, int? cardSetId = null)
        {
            return Save(new Data { Id = new ComplexId(cardId), Type = ItemType.Card, Progress = mastery, FlashCardSetId = cardSetId }, CancellationToken.None);
        }

        /// <summary>
        /// Subscribers get a value only for saves made through this instance, after the server call
        /// has returned.
        /// </summary>
        public IObservable<ItemProgress> Watch()
        {
            return syncedNotifications;
        }

        /// <summary>
        /// Because of ConfigureAwait(false), the notification and the sync can run off the caller's
        /// context, which is why publishing goes through the synchronized subject.
        /// </summary>
        private async Task<List<SelfProgressResult>> Save(Data data, CancellationToken ct)
        {
            var request = new SelfProgressRequest
            {
                Id = data.Id.ToString(),
                Progress = data.Progress,
                IsAutoUpdate = data.IsAutoUpdate,
                FlashCardSetId = data.FlashCardSetId,
            };

            var result = await _service.Save(Tenant.Current, data.Type, request, ct).ConfigureAwait(false);

            // The ItemProgress is built only when someone is subscribed. It carries the requested
            // progress, not anything from the server's result.
            if (notifications.HasObservers)
            {
                var progress = new ItemProgress(data.Id, data.Type, data.Progress);
                syncedNotifications.OnNext(progress);
            }

            // This runs only after a successful save. If _service.Save throws, neither the
            // notification nor the sync happens.
            App.Session.PassPeak.Sync();

            return result;
        }

        /// <summary>
        /// A private value type that bundles one save's arguments for the shared Save method.
        /// </summary>
        private struct Data
        {
            public ComplexId Id { get; set; }

            public ItemType Type { get; set; }

            public int Progress { get; set; }

            public bool IsAutoUpdate { get; set; }

            public int? FlashCardSetId { get; set; }
        }
    }

    public class ItemProgress
    {
        public ItemProgress(ComplexId itemId, ItemType itemType, int progress)
        {
            this.ItemId = itemId;
            this.ItemType = itemType;
            this.Progress = progress;
        }

        public ComplexId ItemId { get; }

        public ItemType ItemType { get; }

        public int Progress { get; }
    }

    public static class SelfMasteryServiceExtension
    {
        public static Task<int> Get(this ISelfMasteryService service, ContentId id, CancellationToken ct)
        {
            var c = id.AsComplexId();

            switch (id.ItemType)
            {
                case ItemType.Case:
                    var caseId = c[0];
                    // A case id part may be a Guid, which is routed to GetCaseByGuid. Any other
                    // value is cast to int.
                    if (caseId is Guid guid)
                        return service.GetCaseByGuid(guid, ct);

                    return service.Get((int)caseId, id.ItemType, ct);

                case ItemType.Article:
                case ItemType.Flashcards:
                case ItemType.Outline:
                case ItemType.Video:
                case ItemType.Lecture:
                case ItemType.DependentProcedureSkill:
                    return service.Get((int)c[0], id.ItemType, ct);

                case ItemType.Skill:
                    // A skill needs three id parts, and fewer parts fail on indexing.
                    return service.GetSkillStep((int)c[0], (int)c[1], (int)c[2], ct);
            }

            // Item types not listed above reach this line, for example Card and ImobileCurriculum.
            throw new NotImplementedException();
        }

        /// <summary>
        /// This list differs from Get's: it adds ImobileCurriculum and Card and leaves out Case,
        /// Video and DependentProcedureSkill, which all throw here.
        /// </summary>
        public static Task<List<SelfProgressResult>> Save(this ISelfMasteryService service, ContentId id, int progress, CancellationToken ct)
        {
            var c = id.AsComplexId();
            switch (id.ItemType)
            {
                case ItemType.Article:
                case ItemType.Flashcards:
                case ItemType.Outline:
                case ItemType.Lecture:
                case ItemType.ImobileCurriculum:
                case ItemType.Card:
                    return service.Save((int)c[0], id.ItemType, progress, ct);

                case ItemType.Skill:
                    return service.SaveSkillStep((int)c[0], (int)c[1], (int)c[2], progress, ct);
            }

            throw new NotImplementedException();
        }
    }

    public class SelfProgressBatchResponse
    {
        [JsonProperty(PropertyName = "type")]
        public ItemType Type { get; set; }

        [JsonProperty(PropertyName = "since")]
        public DateTime? Since { get; set; }

        [JsonProperty(PropertyName = "lastModified")]
        public DateTime? LastModified { get; set; }

        /// <summary>
        /// Maps string keys to integer values, sent alongside the item type and two optional
        /// timestamps.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public Dictionary<string, int> Data { get; set; }
    }
}
