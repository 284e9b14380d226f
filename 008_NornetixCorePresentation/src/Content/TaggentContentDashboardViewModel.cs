/*
 * Shows the items the user has tagged for one content kind as a list loaded ten at a time, and
 * lets the user mark items as untagged locally. Those removals are sent to the content service
 * only when SaveChanges runs. Initialize must run before the view model is used, because ItemType,
 * Title and Count all read SubmenuItem. Each page comes from GetServiceResult, which turns every
 * service item into a ContentItemModel carrying a permission-based disabled reason and
 * self-mastery callbacks. When the list's total changes, Count is updated and a
 * TaggedContentChangedMessage is broadcast, so other screens can refresh the number they show.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.BusinessLogic.Content;
using Nornetix.Core.BusinessLogic.SelfMastery;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.GlobalEvents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Localization;

namespace Nornetix.Core.Presentation.Content
{
    public class TaggentContentDashboardViewModel : ViewModel, IScreen, ITrackable, IHasInitializer<TaggentContentDashboardViewModel.Params>, ITitleProvider
    {
        private readonly IContentService service;
        private readonly ISelfMasteryService selfMastery;
        public InfiniteCollectionEx<ContentItemModel> Items { get; }

        public ItemType ItemType => SubmenuItem.ItemType;
        public string Title => string.Format(Localizer.Localize("TaggedContentBoard"), SubmenuItem.Title);
        /// <summary>
        /// The setter writes through to SubmenuItem and broadcasts the new count only when
        /// SetAndRaiseIfChanged reports an actual change.
        /// </summary>
        public int Count
        {
            get => SubmenuItem.Count;
            set
            {
                if (SetAndRaiseIfChanged(SubmenuItem.Count, v => SubmenuItem.Count = v, value))
                {
                    EventManager.Instance.Send(new TaggedContentChangedMessage { ItemType = ItemType, ChangeType = ContentChangeType.Update, Value = Count });
                }
            }
        }
        /// <summary>
        /// Item1 of each tuple heads the ID column and Item2 heads the title column, so an Article
        /// gives "PMID" and "Title / Topic"; kinds missing from the table fall back to "Title" and
        /// "ID".
        /// </summary>
        public string TitleDescription => columnsNames.TryGetValue(ItemType, out var value) ? value.Item2 : "Title";
        public string IdDescription => columnsNames.TryGetValue(ItemType, out var value) ? value.Item1 : "ID";

        public TaggentContentSubmenuItem SubmenuItem { get; private set; }
        public IAsyncOperation SaveChanges { get; }

        /// <summary>
        /// MakeItemActive only adds an id that is not already present, so each id appears at most
        /// once in this list.
        /// </summary>
        private readonly List<ContentId> activatedItems = new List<ContentId>();

        /// <summary>
        /// Content ids the user has untagged but not yet saved; SaveChanges empties it as each
        /// removal succeeds.
        /// </summary>
        private readonly HashSet<ContentId> untaggedItems = new HashSet<ContentId>();

        private readonly Dictionary<ItemType, Tuple<string, string>> columnsNames = new Dictionary<ItemType, Tuple<string, string>>
        {
            { ItemType.Topic, Tuple.Create("ID", "Topic / Chapter") },
            { ItemType.Card, Tuple.Create("ID", "Question / Topic") },
            { ItemType.Question, Tuple.Create("Code", "Stem / Topic") },
            { ItemType.Article, Tuple.Create("PMID", "Title / Topic") },
            { ItemType.Case, Tuple.Create("ID", "Title / Topic") },
            { ItemType.Video, Tuple.Create("ID", "Title / Topic") },
            { ItemType.Podcast, Tuple.Create("ID", "Title / Topic") },
            { ItemType.TechniqueGuide, Tuple.Create("ID", "Technique / Chapter") },
            { ItemType.Skill, Tuple.Create("ID", "Step / Technique") }
        };

        public TaggentContentDashboardViewModel(IContentService service, ISelfMasteryService selfMastery)
        {
            this.service = service;
            this.selfMastery = selfMastery;
            Items = InfiniteCollection.PagedEx(GetServiceResult, 10);
            SaveChanges = new AsyncOperation(
                async ct =>
                {
                    // A copy is iterated because each id is removed from the set inside the loop,
                    // and changing a HashSet while enumerating it would throw.
                    var ids = untaggedItems.ToList();
                    try
                    {
                        foreach (var id in ids)
                        {
                            // If cancelled, the loop stops before the next id, and the ids not yet
                            // processed stay pending; the list is still reset and reloaded
                            // afterwards.
                            if (ct.IsCancellationRequested)
                            {
                                break;
                            }
                            await SaveTag(id, ct);
                            // An id leaves the set only after its RemoveTag call completes. If a
                            // call throws, that id and every id after it stay pending, the reload
                            // is skipped, and ExceptionHandler receives the error.
                            untaggedItems.Remove(id);
                        }
                        // Resetting and then triggering a load fetches the list again from the
                        // first page, so items whose tag was removed drop out.
                        Items.Reset();
                        Items.TriggerLoadingIfNeeded();
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.Handle(ex, true);
                    }
                });
        }
        
        public void Initialize(Params parameters)
        {
            SubmenuItem = new TaggentContentSubmenuItem(parameters.ItemType, parameters.Title);
        }

        public void Initialize(object parameters)
        {
            Initialize((Params)parameters);
        }

        /// <summary>
        /// Passing true adds the id only if it is missing; passing false removes it, and does
        /// nothing if it was never added.
        /// </summary>
        public void MakeItemActive(ContentItem item, bool state)
        {
            if (state && !IsItemActive(item))
            {
                activatedItems.Add(item.ContentId);
            }
            else if (!state)
            {
                activatedItems.Remove(item.ContentId);
            }
        }

        public bool IsItemActive(ContentItem item) => activatedItems.Contains(item.ContentId);
        

        /// <summary>
        /// An item that is not in the loaded list counts as not tagged; a loaded item counts as
        /// tagged unless its id is waiting in untaggedItems.
        /// </summary>
        public bool IsItemTagged(ContentItem item)
        {
            var index = Items.Items.FindIndex(i => i.ItemInfo.ContentId == item.ContentId);
            if (index < 0)
            {
                return false;
            }

            return !untaggedItems.Contains(item.ContentId);
        }

        /// <summary>
        /// Only loaded items can be toggled. Passing true cancels a pending removal, and passing
        /// false queues one.
        /// </summary>
        public void ToggleTagState(ContentItem item, bool tagged)
        {
            var index = Items.Items.FindIndex(i => i.ItemInfo.ContentId == item.ContentId);
            if (index < 0)
            {
                return;
            }
            var changed = false;
            if (tagged)
            {
                if (untaggedItems.Remove(item.ContentId))
                {
                    changed= true;
                }
            }
            else
            {
                if (untaggedItems.Add(item.ContentId))
                {
                    changed = true;
                }
            }

            if (changed)
            {
                // Writing the element back to its own index signals a change at that position.
                // This happens only when the pending set actually changed, so toggling to the
                // current state causes no update.
                Items.Items[index] = Items.Items[index];
            }
        }
        
        public void ClearAllTags()
        {
            // The snapshot covers only loaded items, so items on pages that have not been fetched
            // yet are not queued for removal.
            foreach (var item in Items.Items.ToArray())
            {
                ToggleTagState(item.ItemInfo, false);
            }
        }

        protected override void OnStart()
        {
            // The total handler is attached before loading starts, so the first reported total
            // already updates Count.
            Items.Total.Changed += Total_Changed;
            Items.TriggerLoadingIfNeeded();
        }

        protected override void OnStop()
        {
            Items.StopLoading();
            Items.Total.Changed -= Total_Changed;
        }

        public Screen GetScreenInfo()
        {
            return new Screen
            {
                Name = Infrastructure.Resources.Analytics.TaggentContentDashboard
            };
        }

        /// <summary>
        /// A null service result is passed on as null, and a result with null Items keeps Items as
        /// null.
        /// </summary>
        private async Task<TakeResult<ContentItemModel>> GetServiceResult(TakeOptions options, CancellationToken ct)
        {
            var result = await service.GetTaggedItems(ItemType, options, ct);
            return result == null ? null : new TakeResult<ContentItemModel>
            {
                Total = result.Total,
                Take = result.Take,
                Skip = result.Skip,
                NextHint = result.NextHint,
                Items = result.Items?.Select(GetItemModel).ToList(),
            };
        }

        /// <summary>
        /// As an example, a Question item for a user with QuestionsSelfTracking gets a null reason,
        /// and without that permission it gets the Question message.
        /// </summary>
        private ContentItemModel GetItemModel(ContentItem item)
        {
            string disabledReason = null;
            // Kinds not listed here, such as Card, Case and TechniqueGuide, get no disabled reason,
            // so mastery editing is left enabled.
            switch(item.ContentId.ItemType)
            {
                case ItemType.Article:
                    disabledReason = UserHasPermission(UserPermission.ViewEvidenceSelfMasteryStatus) ? null : "Evidence Mastery Tracking is not enabled under your account.";
                    break;
                case ItemType.Question:
                    disabledReason = UserHasPermission(UserPermission.QuestionsSelfTracking) ? null : "Question Mastery Tracking is not enabled under your account.";
                    break;
                case ItemType.Topic:
                    disabledReason = UserHasPermission(UserPermission.TopicsSelfTracking) ? null : "Topic Mastery Tracking is not enabled under your account.";
                    break;
                case ItemType.Skill:
                    disabledReason = UserHasPermission(UserPermission.ViewTechinqueGuideSelfMasteryStatus) ? null : "Technique Mastery Tracking is not enabled under your account.";
                    break;
                case ItemType.Video:
                    disabledReason = UserHasPermission(UserPermission.ViewVideoSelfMasteryStatus) ? null : "Video Mastery Tracking is not enabled under your account.";
                    break;
                case ItemType.Podcast:
                    disabledReason = UserHasPermission(UserPermission.PodcastsSelfTracking) ? null : "Podcast Mastery Tracking is not enabled under your account.";
                    break;
            }
            // The first callback saves a new self-mastery value through the service; the second
            // refreshes the matching row afterwards.
            return new ContentItemModel(item, 
                    (id, val, ct) => selfMastery.Save(id, val, ct),
                    (id, val, ct) =>
                    {
                        // The row is rewritten only if it is still loaded and its stored
                        // SelfProgress differs from val; the callback always finishes
                        // synchronously.
                        var index = Items.Items.FindIndex(i => i.ItemInfo.ContentId == id);
                        if (index >= 0 && Items.Items[index].ItemInfo.SelfProgress != val)
                        {
                            Items.Items[index] = Items.Items[index];
                        }
                        return Task.FromResult(0);
                    },
                disabledReason);
        }

        private void Total_Changed(object sender, int? e)
        {
            // A null total is ignored, so Count keeps its last known value.
            if (e.HasValue)
            {
                Count = e.Value;
            }
        }

        private async Task SaveTag(ContentId itemId, CancellationToken ct)
        {
            // Sends the tag removal for one item to the service, using the item's kind and id.
            await service.RemoveTag(itemId.ItemType, itemId.ItemId, ct);
        }

        public class Params
        {
            public ItemType ItemType {  get; set; }
            public string Title { get; set; }
        }
        
    }
}
