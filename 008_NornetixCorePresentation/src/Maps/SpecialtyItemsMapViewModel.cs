/*
 * Builds a section, chapter and item tree for a specialty through the subclass's LoadMap, then
 * keeps it in step with progress data, offline availability and chapter expansion. Map assigns
 * positional indexes as nodes are added, and Update later uses those indexes to find each item's
 * chapter for Refresh. The first start runs Load, whose BuildMap fetches and applies progress and
 * then watches for changes. Later starts refetch and rewatch, OnStop ends the watch, and OnDestroy
 * releases the remaining subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Network;
using Nornetix.Core.Presentation.Common.OfflineContent;
using Microsoft.Maui.Networking;

namespace Nornetix.Core.Presentation.Maps;

public class Map
{
        public IReadOnlyList<Section> Sections => _sections;
        public IReadOnlyDictionary<string, Item> Items => _items;

        /// <summary>
        /// The index is the count before adding, so sections get 0, 1, 2 in the order added.
        /// </summary>
        public void AddSection(Section section)
        {
            section.SectionIndex = _sections.Count;

            _sections.Add(section);
        }

        /// <summary>
        /// The section must already have been added, otherwise the list index throws; the chapter's
        /// index is its position within that section.
        /// </summary>
        public void AddChapter(int sectionIndex, Chapter chapter)
        {
            var section = _sections[sectionIndex];

            chapter.SectionIndex = sectionIndex;
            chapter.ChapterIndex = section.Chapters.Count;

            section.AddChapter(chapter);
        }

        /// <summary>
        /// The item is also registered by Id so progress data keyed by item id can find it, and its
        /// stored indexes lead back to its chapter. A repeated Id replaces the lookup entry while
        /// both items stay in the chapter.
        /// </summary>
        public void AddItem(int sectionIndex, int chapterIndex, Item item)
        {
            var chapter = _sections[sectionIndex][chapterIndex];

            item.SectionIndex = sectionIndex;
            item.ChapterIndex = chapterIndex;
            item.ItemIndex = chapter.Items.Count;

            chapter.AddItem(item);

            _items[item.Id] = item;
        }

        private readonly List<Section> _sections = new();
        private readonly Dictionary<string, Item> _items = new();
}

public abstract class SpecialtyItemsMapViewModel : ViewModel, ITree<Section, Chapter, Item>, IHasInitializer<ObjectLink>
{
        private readonly HashSet<Chapter> _expanded = new();
        private readonly Map _map = new();

        private readonly IPassPeakService _passPeak;
        private bool _hasExpandedChapters;
        protected readonly bool _showMedicalKnowledge;
        protected readonly bool _showPatientCare;
        /// <summary>
        /// Holds the progress watch subscription; it is created in OnStart and disposed in OnStop,
        /// so it is null before the first start.
        /// </summary>
        private CompositeDisposable _subscriptions;
        public PassPeakInfo MedicalKnowlege { get; } = PassPeakInfo.Default();
        public PassPeakInfo PatientCare { get; } = PassPeakInfo.Default();
        private readonly IOfflineContentProcessService offlineContentProcessService;
        /// <summary>
        /// Connection monitor subscriptions keyed by caller id; they stay alive across stops and
        /// are disposed in OnDestroy.
        /// </summary>
        private Dictionary<string, IDisposable> subscriptions = new();
        private IDisposable _offlineTopicSubscription;
        private readonly IInternetConnectionMonitor internetConnectionMonitor;

        protected SpecialtyItemsMapViewModel(IPassPeakService passPeak, IInternetConnectionMonitor internetConnectionMonitor,
            IOfflineContentProcessService offlineContentProcessService)
        {
            this.offlineContentProcessService = offlineContentProcessService;
            this.internetConnectionMonitor = internetConnectionMonitor;
            _passPeak = passPeak;
            // Permissions are read once here, so panel availability does not change for the life
            // of this view model.
            _showMedicalKnowledge = UserHasPermission(UserPermission.PassPeakPanel);
            _showPatientCare = UserHasPermission(UserPermission.PassPeakPanel) &&
                               App.Session.Site.Resources.Contains(SiteResource.Techniques);


            MedicalKnowlege.Available = _showMedicalKnowledge;
            PatientCare.Available = _showPatientCare;

            // The IsLoaded check makes a repeated run return at once. IsLoaded is set only after
            // BuildMap completes, so a failed build leaves it false and the next OnStart runs Load
            // again.
            Load = new AsyncOperation(async ct =>
            {
                if (IsLoaded)
                {
                    return;
                }

                await BuildMap();

                IsLoaded = true;
                OnPropertyChanged(nameof(IsLoaded));


            });

            ShowItem = new RelayCommand<Item>(ExecuteShowItem);
        }

        public void Initialize(object parameters)
        {
            Initialize((ObjectLink)parameters);
        }

        public void Initialize(ObjectLink specialty)
        {
            Specialty = specialty;
        }

        public ObjectLink Specialty { get;private set; }


        /// <summary>
        /// Specialty is null until Initialize runs, so Title must not be read before that.
        /// </summary>
        public string Title => Specialty.Title;

        public bool IsLoaded { get; private set; }

        public IAsyncOperation Load { get; }

        public IReadOnlyList<Section> TreeSections => _map.Sections;

        public IReadOnlyList<Chapter> TreeGetChapters(Section section)
        {
            return section.Chapters;
        }

        public IReadOnlyList<Item> TreeGetItems(Chapter chapter)
        {
            return chapter.Items;
        }

        public Section this[int index] => _map.Sections[index];

        public bool HasExpandedChapters
        {
            get => _hasExpandedChapters;
            private set => SetAndRaiseIfChanged(ref _hasExpandedChapters, value);
        }

        public ICommand ShowItem { get; }

        protected Map Map => _map;

        protected bool HasPassPeakData => _showMedicalKnowledge || _showPatientCare;

        public IList<Chapter> GetExpandedChapters()
        {
            return TreeSections.SelectMany(x => x.Chapters).Where(x => x.Expanded).ToList();
        }

        public IList<Chapter> GetCollapsedChapters()
        {
            return TreeSections.SelectMany(x => x.Chapters).Where(x => !x.Expanded).ToList();
        }

        public Chapter ChapterAt(int sectionIndex, int chapterIndex)
        {
            return this[sectionIndex][chapterIndex];
        }

        public Item ItemAt(int sectionIndex, int chapterIndex, int itemIndex)
        {
            return this[sectionIndex][chapterIndex][itemIndex];
        }

        /// <summary>
        /// _subscriptions is recreated first because WatchUpdates adds to it. On the first start
        /// the map is not loaded yet, so BuildMap does the fetch. On later starts the fetch happens
        /// here, and WatchUpdates is passed as the completion handler, so watching resumes only
        /// after the one-shot fetch has been applied.
        /// </summary>
        protected override void OnStart()
        {
            _subscriptions = new CompositeDisposable();

            if (HasPassPeakData)
            {
                _passPeak.Sync();

                if (IsLoaded)
                {
                    _passPeak.GetItems(Map.Items.Keys).ObserveOn(App.Schedulers.UI).Subscribe(Update, WatchUpdates);
                }

            }

            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
            }
        }

        protected override void OnStop()
        {
            // After disposal, any subscription that WatchUpdates adds later is disposed at once by
            // the CompositeDisposable.
            _subscriptions.Dispose();
        }

        private async Task BuildMap()
        {
            // Chapter toggle hooks are attached only after LoadMap returns, so expansion changes
            // made while loading do not reach OnChapterToggle.
            await LoadMap(_map).ConfigureAwait(false);

            foreach (var chapter in _map.Sections.SelectMany(s => s.Chapters))
            {
                chapter.OnToggle = OnChapterToggle;
            }

            if (HasPassPeakData)
            {

                var data = await _passPeak.GetItems(_map.Items.Keys).ObserveOn(App.Schedulers.UI).ToTask();

                Update(data);

                WatchUpdates();
            }
            // This subscription is not added to any container, so it stays active after OnStop
            // and is released at destroy.
            _offlineTopicSubscription = offlineContentProcessService.OfflineTopicMapChanged.ObserveOn(App.Schedulers.UI)
                .Subscribe(OnOfflineTopicMapChanged);
        }

        public bool CanUseOfflineTopics => UserHasPermission(UserPermission.ManageOfflineTopics);

        /// <summary>
        /// Example: with a list holding A and items A and B, A gets CanUseOfflineTopics and B is
        /// cleared; an empty list clears every item.
        /// </summary>
        private void OnOfflineTopicMapChanged(List<ObjectLink> offlineTopicMap)
        {
            var items = _map.Sections.SelectMany(sec => sec.Chapters).SelectMany(ch => ch.Items);
            if (offlineTopicMap.Any())
            {
               
                foreach (var item in items)
                {
                    if (offlineTopicMap.Select(t=> t.Id).Contains(item.Id))
                    {
                        // Items listed offline are marked by permission; items not in the list
                        // are cleared.
                        item.IsAvailableWhenOffline = CanUseOfflineTopics;
                    }
                    else
                    {
                        item.IsAvailableWhenOffline = false;
                    }
                }
            }
            else
            {
                foreach (var item in items)
                {
                    item.IsAvailableWhenOffline = false;
                }
            }
        }

        /// <summary>
        /// Subclasses fill the map through AddSection, AddChapter and AddItem in that order, since
        /// each needs its parent to exist.
        /// </summary>
        protected abstract Task LoadMap(Map map);

        private void OnChapterToggle(Chapter chapter)
        {
            if (chapter.Expanded)
            {
                _expanded.Add(chapter);
            }
            else
            {
                _expanded.Remove(chapter);
            }

            HasExpandedChapters = _expanded.Count > 0;
        }

        protected void WatchUpdates()
        {
            // Needs _subscriptions from OnStart. Each batch is keyed by ItemId, and ToDictionary
            // throws if a batch repeats an id.
            _subscriptions.Add(_passPeak.WatchItems(Map.Items.Keys).ObserveOn(App.Schedulers.UI).Subscribe(data => Update(data.ToDictionary(x => x.ItemId, x => x))));
        }

        /// <summary>
        /// Every key must be an id registered in the map, otherwise the lookup throws. All items
        /// are updated before any chapter refreshes, and Distinct means each chapter refreshes
        /// once. For example, items a and b in chapter (0,1) and c in (1,0) give two refreshes.
        /// </summary>
        protected void Update(IDictionary<string, Nornetix.Core.Data.PassPeak.Item> data)
        {
            var items = data.Keys.Select(x => Map.Items[x]).ToList();
            var chapters = items.Select(x => ChapterAt(x.SectionIndex, x.ChapterIndex)).Distinct();

            foreach (var item in items)
            {
                Update(item, data[item.Id]);
            }

            foreach (var chapter in chapters)
            {
                chapter.Refresh();
            }
        }

        private static void Update(Item item, Nornetix.Core.Data.PassPeak.Item data)
        {
            item.MedicalKnowledge?.Update(data.MedicalKnowledge);
            item.PatientCare?.Update(data.PatientCare);
        }

        protected abstract void ExecuteShowItem(Item item);

        public void SubscribeOnInternetConnectionMoniroting(Action<NetworkAccess> onConnectionChange, string id)
        {
            // A second call with the same id is ignored, so the first callback stays subscribed.
            if (!subscriptions.ContainsKey(id))
            {
                subscriptions.Add(id, internetConnectionMonitor.Changed.ObserveOn(App.Schedulers.UI).Subscribe(onConnectionChange));
            }
        }

        protected override void OnDestroy()
        {
            // Connection subscriptions are released only here, not in OnStop.
            if (subscriptions.Any())
            {
                foreach (var sub in subscriptions)
                {
                    sub.Value.Dispose();
                }
            }
            subscriptions.Clear();
            _offlineTopicSubscription?.Dispose();
            base.OnDestroy();
        }
}
