/*
 * Drives a collapsible panel of study tiles for one item. SetTopic picks the item id. Between
 * StartMonitoring and FinishMonitoring, a single service subscription delivers each new item
 * record on the UI scheduler, and Update passes it to every tile. A tile whose NotExists changes
 * sets a flag, and the next refresh rebuilds Sections (groups of up to three existing tiles) and
 * VisibleItems together. ModelHasBeenUpdated fires after each applied record.
 */
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Presentation.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;

#nullable enable

namespace Nornetix.Core.Presentation.PassPeak
{
    public class TopicPassPeakModel : ObservableObject
    {
        private readonly IPassPeakService _service;
        /// <summary>
        /// Holds at most one watch subscription, because WatchItem clears it before adding.
        /// </summary>
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        private const int _maxItemsPerSection = 3;
        /// <summary>
        /// Invoked after each record is applied and the tiles are refreshed.
        /// </summary>
        public Action? ModelHasBeenUpdated;

        /// <summary>
        /// OnItemPropertyChanged sets this flag. A refresh rebuilds only while it is set, unless
        /// forced.
        /// </summary>
        private bool needUpdateVisibleItems = false;

        private bool _collapsed;
        private bool _enabled;
        private bool _hastitle;
        private bool _istopic;
        private string? _itemTitle;
        private ItemType[]? _itemTypes;
        private ObjectLink? _subspecialty;
        /// <summary>
        /// While true, SetItem starts a new watch straight away. Otherwise the watch waits for
        /// StartMonitoring.
        /// </summary>
        private bool _active;
        public IList<Level>? MilestoneLevels { get; set; }
        public IList<EvidenceType>? ImportanceLevels { get; set; }

        public string? Focus { get; private set; }

        public TopicPassPeakModel(IPassPeakService service)
        {
            _service = service;
            // The panel's tiles: the named ones, then podcasts and red flags, which the topic and
            // the sections name.
            Questions = new PassPeakItem(ItemType.Question);
            FlashCards = new PassPeakItem(ItemType.FlashCard);
            Articles = new PassPeakItem(ItemType.Evidence);
            Videos = new PassPeakItem(ItemType.Video);
            Cases = new PassPeakItem(ItemType.Case);
            Items = new[] { Questions, FlashCards, Articles, Videos, Cases, new PassPeakItem(ItemType.Podcast), new PassPeakItem(ItemType.RedFlag) };
            foreach (var item in Items)
                item.PropertyChanged += OnItemPropertyChanged;
            Sections = new ObservableCollectionEx<PassPeakSection>();
            VisibleItems = new ObservableCollectionEx<PassPeakItem>();
            // Forced because the flag is still false here, so Sections and VisibleItems get their
            // first fill.
            RefreshVisibleItemsAndSections(true);
        }

        public void StartMonitoring()
        {
            _active = true;
            WatchItem(ItemId);
        }

        public void FinishMonitoring()
        {
            // Clearing disposes the subscription, so no further records reach Update.
            _subscriptions.Clear();
            _active = false;
        }

        public string? ItemId { get; private set; }

        public ObjectLink? Specialty { get => _subspecialty; internal set => SetAndRaiseIfChanged(ref _subspecialty, value); }

        public string? ItemTitle { get => _itemTitle; private set => SetAndRaiseIfChanged(ref _itemTitle, value); }

        public bool IsItemTopic { get => _istopic; private set => SetAndRaiseIfChanged(ref _istopic, value); }

        /// <summary>
        /// Stays false while no item id is set, whatever value is assigned.
        /// </summary>
        public bool Enabled { get => _enabled; set => SetAndRaiseIfChanged(ref _enabled, value && !string.IsNullOrEmpty(ItemId)); }

        public bool HasTitle { get => _hastitle; internal set => SetAndRaiseIfChanged(ref _hastitle, value); }

        public bool Collapsed { get => _collapsed; set => SetAndRaiseIfChanged(ref _collapsed, value); }

        public ObservableCollectionEx<PassPeakSection> Sections { get; }

        public IReadOnlyList<PassPeakItem> Items { get; }

        public ObservableCollectionEx<PassPeakItem> VisibleItems { get; }

        public PassPeakItem Questions { get; }

        public PassPeakItem FlashCards { get; }

        public PassPeakItem Articles { get; }

        public PassPeakItem Videos { get; }

        public PassPeakItem Cases { get; }

        public void SetTopic(ObjectLink topic)
        {
            IsItemTopic = true;
            SetItem(topic);
        }

        public void Toggle() => Collapsed = !Collapsed;

        public void KeepItemVisible(ItemType itemType, bool keepVisible)
        {
            // Only the first tile of that type is changed, and an unknown type does nothing.
            var item = Items.FirstOrDefault(i => i.PassPeakItemType == itemType);
            if (item is not null)
            {
                item.KeepVisible(keepVisible);
                // Rebuilds only if a NotExists change has set the flag since the last refresh.
                RefreshVisibleItemsAndSections();
            }

        }


        private void SetSections()
        {
            Sections.Clear();
            // Indexes are taken after filtering. For example, if every tile except Videos exists,
            // the six remaining get indexes 0 to 5, and index/3 splits them into [Questions,
            // FlashCards, Articles] and [Cases, Podcast, RedFlag].
            foreach (var sectionItems in Items.Where(item => !item.NotExists)
                                              .Select((item,index) =>new {Item=item,SectionIndex=index/_maxItemsPerSection})
                                              .GroupBy(entry=>entry.SectionIndex,entry=>entry.Item)
                                              .ToList())
            {
                // The options target the red-flag type: a maximum of 5, shown as a plain value
                // rather than a percent.
                Sections.Add(new PassPeakSection(sectionItems)
                    .WithItemsOptions(ItemType.RedFlag, item =>
                     {
                         item.MaxValue = 5;
                         item.ShowAsPercent = false;
                     })
                );
            }
        }

        private void SetItem(ObjectLink? item)
        {
            // Setting the same id again, null included, leaves the title, Enabled and the watch
            // untouched.
            if (ItemId == item?.Id)
            {
                return;
            }
            ItemId = item?.Id;
            ItemTitle = item?.Title;
            // Runs after ItemId is assigned, because the Enabled setter checks ItemId.
            Enabled = !string.IsNullOrEmpty(item?.Id);
            if (_active)
            {
                WatchItem(ItemId);
            }
        }

        private void WatchItem(string? itemId)
        {
            _subscriptions.Clear();
            if (!string.IsNullOrEmpty(ItemId))
            {
                // ObserveOn moves each record to the UI scheduler before Update touches the bound
                // collections.
                var subscription = _service.GetAndWatchItem(itemId)
                    .ObserveOn(Schedulers.UI)
                    .Subscribe(Update, HandleError);
                _subscriptions.Add(subscription);
            }
        }

        private void Update(global::Nornetix.Core.Data.PassPeak.Item data)
        {
            foreach (var item in Items)
            {
                // Each tile takes its own values from the record. This may raise NotExists changes
                // that set the flag.
                PassPeakItem.Update(item, data);
            }
            // These three raise no change event, so listeners read them after ModelHasBeenUpdated.
            // Without an active study plan title, Focus becomes "All content".
            MilestoneLevels = data.PassPeakItemAdditionalInfo?.MilestoneLevels;
            ImportanceLevels = data.PassPeakItemAdditionalInfo?.ImportanceLevels;
            Focus = data.PassPeakItemAdditionalInfo?.ActiveStudyplan?.Title ?? "All content";

            RefreshVisibleItemsAndSections();
            ModelHasBeenUpdated?.Invoke();
        }

        private void RefreshVisibleItemsAndSections(bool force = false)
        {
            if (force || needUpdateVisibleItems)
            {
                SetSections();
                // Uses the same filter as SetSections, so the visible tiles match the tiles placed
                // in sections.
                VisibleItems.Set(Items.Where(i => !i.NotExists));
                needUpdateVisibleItems = false;
            }
        }


        /// <summary>
        /// Errors are ignored. Once an Rx sequence reports an error it ends, so no more records
        /// arrive until WatchItem runs again.
        /// </summary>
        private void HandleError(Exception exception)
        {
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only NotExists affects which tiles are shown, so other property changes need no
            // rebuild.
            if(args.PropertyName==nameof(PassPeakItem.NotExists))
            {
                needUpdateVisibleItems= true;
            }
        }
    }
}
