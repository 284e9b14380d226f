/*
 * Paged list of high-yield topics for one specialty, with optional medical knowledge and patient
 * care panels on each item. Initialize must set Specialty before loading, because the loader reads
 * Specialty.Id, and OnStart must run first because it creates the CompositeDisposable that the
 * loader clears. Each loaded page is indexed by Id; current panel data for its ids is requested,
 * and when that request completes, a watch is added to the shared CompositeDisposable so later
 * data reaches the panels through Update. OnStop disposes all watches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.BusinessLogic.Topics;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.PassPeak;
using Nornetix.Core.Data.Topics;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.PassPeak;
using MedicalKnowledge = Nornetix.Core.Presentation.PassPeak.MedicalKnowledge;
using PatientCare = Nornetix.Core.Presentation.PassPeak.PatientCare;

namespace Nornetix.Core.Presentation.Topics
{
    public class HighYieldTopicItem : ObservableObject
    {
        public String Id { get; internal set; }
        public String Title { get; internal set; }
        public String Questions { get; internal set; }
        public Boolean HasMedicalKnowledge => MedicalKnowledge != null;

        public MedicalKnowledge MedicalKnowledge { get; internal set; }
        public Boolean HasPatientCare => PatientCare != null;
        public PatientCare PatientCare { get; internal set; }
        public Int32 Index { get; set; }
    }
    public class HighYieldTopicsViewModel : ViewModel, IScreen, ITrackable, IHasInitializer<ObjectLink>
    {
        public readonly Boolean ShowMedicalKnowledge;
        public Boolean ShowPatientCare { get; private set; }

        private readonly Dictionary<String, HighYieldTopicItem> _items = new();
        private readonly INavigationService _navigation;
        private readonly IPassPeakService _passPeak;
        private CompositeDisposable _subscriptions;

        public HighYieldTopicsViewModel(ITopicsService topics, INavigationService navigation, IPassPeakService passPeak)
        {
            _navigation = navigation;
            _passPeak = passPeak;

            // Both panels need the PassPeakPanel permission, and patient care also needs the site
            // to list the Techniques resource.
            ShowMedicalKnowledge = UserHasPermission(UserPermission.PassPeakPanel);
            ShowPatientCare = UserHasPermission(UserPermission.PassPeakPanel) && App.Session.Site.Resources.Contains(SiteResource.Techniques);

            TopicsCollection = new InfiniteCollectionEx<HighYieldTopicItem>(
                async (options, ct) =>
                {
                    var data = await topics.GetHighYieldTopics(this.Specialty.Id, options, ct);

                    // Positions count across pages: with Skip 20, the first item on the page gets
                    // position 20 and displays Index 21.
                    var items = data.Items.Select((item, index) => BuildHighYieldTopicItem(item, options.Skip + index)).ToList();

                    // A first page means a fresh load, so the watches and indexed items from
                    // earlier loads are dropped; CompositeDisposable.Clear disposes the watches it
                    // holds.
                    if (options.Skip == 0)
                    {
                        _subscriptions.Clear();
                        _items.Clear();
                    }
                    foreach (var item in items)
                        _items[item.Id] = item;

                    // Holds only this page's ids, so each watch covers a single page.
                    var identifiers = items.Select(x => x.Id).ToArray();

                    // We need this to request updated data
                    _passPeak.GetItems(identifiers)
                        .ObserveOn(Schedulers.UI)
                        .Subscribe(Update, () => WatchUpdates(identifiers));

                    return new TakeResult<HighYieldTopicItem>
                    {
                        Skip = data.Skip,
                        Take = data.Take,
                        Total = data.Total,
                        NextHint = data.NextHint,
                        Items = items
                    };
                },
                new PagedCollectionEngine<HighYieldTopicItem>(20, false));

            ShowTopic = new RelayCommand<HighYieldTopicItem>(ExecuteShowTopic);
        }

        /// <summary>
        /// When neither panel is shown, OnStart skips all PassPeak work.
        /// </summary>
        private Boolean HasPassPeakData => ShowMedicalKnowledge || ShowPatientCare;

        public void Initialize(ObjectLink specialty)
        {
            Specialty = specialty;
            // The localized format takes the specialty title as its argument.
            Title = string.Format(Localizer.Localize("HighYieldTopics_in_X"), this.Specialty.Title);
        }
        public void Initialize(object parameters) => Initialize((ObjectLink)parameters);

        public ObjectLink Specialty { get; set; }

        public String Title { get; private set; }
        public InfiniteCollectionEx<HighYieldTopicItem> TopicsCollection { get; }

        public ICommand ShowTopic { get; }

        protected override void OnStart()
        {
            // A new container is needed on each start, because OnStop disposes the previous one,
            // and a disposed CompositeDisposable immediately disposes anything added to it.
            this._subscriptions = new CompositeDisposable();

            if (HasPassPeakData)
            {
                // Request sync
                _passPeak.Sync();

                // We need this to request updated data
                var identifiers = TopicsCollection.Items.Select(x => x.Id).ToArray();
                // Re-requests data for items kept from before the stop, whose watches OnStop
                // disposed.
                _passPeak.GetItems(identifiers)
                    .ObserveOn(Schedulers.UI)
                    .Subscribe(Update, () => WatchUpdates(identifiers));
            }

            // Loads only if needed; a first-page load then clears _subscriptions and _items.
            TopicsCollection.TriggerLoadingIfNeeded();
        }

        protected override void OnStop()
        {
            // Ends every watch, so the panels stop updating until the next OnStart.
            _subscriptions.Dispose();
        }

        private HighYieldTopicItem BuildHighYieldTopicItem(TopicListItem data, Int32 i)
        {
            // Panels are created only when shown, and Update skips missing panels through the
            // null-conditional calls.
            return new HighYieldTopicItem
            {
                Id = data.Id,
                Title = data.Title,
                Questions = data.QuestionsCount.ToString(),

                MedicalKnowledge = ShowMedicalKnowledge ? new MedicalKnowledge() : null,
                PatientCare = ShowPatientCare ? new PatientCare() : null,
                Index = i + 1,
            };
        }

        private void ExecuteShowTopic(HighYieldTopicItem topic)
        {
            _navigation.ShowTopic(new ObjectLink(topic.Id, topic.Title));
        }

        private void WatchUpdates(IEnumerable<String> identifiers)
        {
            // Each pushed array is turned into a dictionary keyed by ItemId; a duplicate ItemId
            // within one array makes ToDictionary throw.
            _subscriptions.Add(_passPeak.WatchItems(identifiers).ObserveOn(Schedulers.UI).Subscribe((Item[] data) => Update(data.ToDictionary(x => x.ItemId, x => x))));
        }

        private void Update(IDictionary<String, Item> data)
        {
            foreach (var (key, value) in data)
            {
                // Skips an update that arrives for an Id no longer in the dictionary, for example
                // after a reload cleared it.
                if (!_items.TryGetValue(key, out var target))
                    continue;
                target.MedicalKnowledge?.Update(value.MedicalKnowledge);
                target.PatientCare?.Update(value.PatientCare);
            }
        }

        public Screen GetScreenInfo() => new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.TopicsHighYield };
    }
}
