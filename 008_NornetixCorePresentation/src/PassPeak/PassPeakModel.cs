/*
 * Drives the pass-peak panel for one topic or technique. SetTopic or SetTechnique records the
 * item's id and title. While monitoring is active, the service's watch stream for that id is
 * observed on the UI scheduler and fed into every section. StartMonitoring and FinishMonitoring
 * bracket the subscription, and changing the item while active swaps it for the new id; the
 * CompositeDisposable holds at most one subscription at a time.
 */
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Extensions;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Nornetix.Core.Presentation.PassPeak
{
    public class PassPeakModel : ObservableObject
    {
        public PassPeakModel(IPassPeakService service, ISchedulersProvider schedulers)
        {
            _service = service;
            this.schedulers = schedulers;
        }

        public string ItemId { get; private set; }

        public ObservableCollectionEx<PassPeakSection> Sections { get; } = new ObservableCollectionEx<PassPeakSection>();

        public ObjectLink Specialty
        {
            get { return _subspecialty; }
            internal set { SetAndRaiseIfChanged(ref _subspecialty, value); }
        }

        public string ItemTitle
        {
            get => _itemTitle;
            private set => SetAndRaiseIfChanged(ref _itemTitle, value);
        }

        public bool IsItemTopic
        {
            get => _istopic;
            private set => SetAndRaiseIfChanged(ref _istopic, value);
        }

        /// <summary>
        /// The setter stores false whenever ItemId is empty, so ItemId must be assigned before
        /// Enabled is set.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                SetAndRaiseIfChanged(ref _enabled, value && !string.IsNullOrEmpty(ItemId));
            }
        }

        public bool HasTitle
        {
            get { return _hastitle; }
            internal set { SetAndRaiseIfChanged(ref _hastitle, value); }
        }

        public bool Collapsed
        {
            get => _collapsed;
            set => SetAndRaiseIfChanged(ref _collapsed, value);
        }

        public void SetTopic(ObjectLink topic)
        {
            IsItemTopic = true;
            SetItem(topic);
        }

        public void SetTechnique(ObjectLink technique)
        {
            IsItemTopic = false;
            SetItem(technique);
        }

        public void Toggle()
        {
            Collapsed = !Collapsed;
        }

        /// <summary>
        /// Marks the model active so later SetItem calls resubscribe, then watches the current id
        /// if there is one.
        /// </summary>
        public void StartMonitoring()
        {
            _active = true;
            WatchItem(ItemId);
        }

        public void FinishMonitoring()
        {
            // Clear disposes the held subscription but keeps the container usable for the next
            // StartMonitoring.
            _subscriptions.Clear();
            _active = false;
        }

        private void SetItem(ObjectLink item)
        {
            // A repeat of the same id, including null after null, is ignored, so the title and the
            // subscription stay unchanged.
            if (ItemId == item?.Id)
                return;

            ItemId = item?.Id;
            ItemTitle = item?.Title;
            Enabled = !string.IsNullOrEmpty(item?.Id);

            if (_active)
                WatchItem(ItemId);
        }

        private void WatchItem(string itemId)
        {
            // The previous subscription is disposed first, so switching items or restarting never
            // leaves two streams feeding the sections.
            _subscriptions.Clear();

            if (!string.IsNullOrEmpty(ItemId))
            {
                var subscription = _service
                       .GetAndWatchItem(itemId)
                       .ObserveOn(schedulers.Schedulers.UI)
                       .Subscribe(Update, HandleError);

                _subscriptions.Add(subscription);
            }
        }

        private void Update(Data.PassPeak.Item item)
        {
            // Each section updates its own items and returns itself, and the result is written
            // back into the same index of Sections.
            for (var i = 0; i < Sections.Count; ++i)
            {
                Sections[i] = Sections[i].Update(item);
            }
        }

        private void HandleError(Exception exception)
        {
        }

        private readonly IPassPeakService _service;
        private readonly ISchedulersProvider schedulers;
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        private bool _collapsed;
        private bool _active;
        private bool _enabled;
        private bool _hastitle;
        private bool _istopic;
        private string _itemTitle;
        private ObjectLink _subspecialty;
    }
}
