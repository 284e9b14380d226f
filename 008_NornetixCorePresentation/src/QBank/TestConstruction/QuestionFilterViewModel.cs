/*
 * Loads the filter options for a test purpose, fills them from the session's saved filter and
 * keeps a live count of matching questions. Each filter edit is saved to the session config, which
 * returns a stamp, and triggers a recount. On later starts the stamp is compared so changes made
 * elsewhere, such as a reset on the next screen, are applied again. Initialize must set the
 * purpose before Load runs. Next is enabled only when a finished count is above zero, and it
 * passes the filter and count forward.
 */
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.QBank.Lookup;
using Nornetix.Core.Data.Common.Lookup;
using Nornetix.Core.Data.Qbank.Construction;
using Nornetix.Core.Data.Qbank.Lookup;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Filterings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Nornetix.CrossCutting;
using GalaSoft.MvvmLight.Command;
using static Nornetix.Core.BusinessLogic.App;

namespace Nornetix.Core.Presentation.QBank.TestConstruction
{
    public class QuestionFilterViewModel : ViewModel, IScreen, ITitleProvider, ITrackable, IHasInitializer<QuestionFilterViewModel.Params>
    {
        public class Params
        {
            public TestPurpose Purpose { get; set; }
        }

        private TestPurpose _purpose;
        private readonly IQuestionLookupService _lookupService;
        private readonly IAsyncOperation _counting;
        private ContentCounting _counters;
        private readonly RelayCommand _nextCommand;
        private readonly DynamicValueContainer<int> _total;
        /// <summary>
        /// Stamp of the config state this screen last applied or wrote; a mismatch in OnStart means
        /// the config changed elsewhere.
        /// </summary>
        private string _filterStamp;
        private readonly List<ContentFiltering> _filterings;
        private readonly ReadOnlyCollection<ContentFiltering> _collection;

        public IDynamicValueContainer<int> Total => _total;
        public IReadOnlyCollection<IContentFiltering> Filterings => _collection;
        public bool IsLoaded { get; private set; }

        public IAsyncOperation Load { get; }
        public event EventHandler Loaded;
        public ICommand Reset { get; }
        public ICommand Next => _nextCommand;
        public string Title => Localizer.Localize("Create_Personal_Test");

        public QuestionFilterViewModel(IQuestionLookupService lookupService)
        {
            _lookupService = lookupService;
            _total = new DynamicValueContainer<int>();
            _filterings = new List<ContentFiltering>();
            _collection = new ReadOnlyCollection<ContentFiltering>(_filterings);
            // The callbacks refer to _nextCommand, assigned a few lines later; they only run once
            // counting is re-executed, which happens after construction. Next is re-evaluated at
            // start and end so it stays disabled while counting.
            _counting = new AsyncOperation(async ct => { _counters = await _lookupService.Count(GetLookup(), ct); })
               .WhenStart(() =>
               {
                   _nextCommand.RaiseCanExecuteChanged();
                   _total.Loading();
               })
               .WhenDone(() => _total.Ready(_counters.MatchAllCount))
               .WhenFail(ex => _total.Unavailable(ex))
               .WhenEnd(() => _nextCommand.RaiseCanExecuteChanged());
            Load = new AsyncOperation(DoLoad);
            Reset = new RelayCommand(DoReset);
            _nextCommand = new RelayCommand(GoNext, CanGoNext);
        }

        public void Initialize(Params parameters)
        {
            _purpose = parameters.Purpose;
        }

        public void Initialize(object parameters)
        {
            Initialize((Params)parameters);
        }

        protected override void OnStart()
        {
            // The first start only triggers loading, and DoLoad applies the config itself.
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
                return;
            }
            var stamp = Session.TestCreationConfig.QuestionsFilterStamp;
            if(stamp != _filterStamp)
            {
                // OnChange is detached around the update, so SetValue calls do not save the filter
                // back or queue extra counts.
                StopListening();
                UpdateFilterFromConfig();
                StartListening();
            }
        }

        private async Task DoLoad(CancellationToken ct)
        {
            // Guards against a second load adding the filterings twice.
            if (IsLoaded)
            {
                return;
            }
            var options = await _lookupService.GetAvailableOptions(_purpose);
            _filterings.AddRange(options.BuildFilters());
            UpdateFilterFromConfig();
            IsLoaded = true;
            // Listening starts only after the saved values are applied, so loading does not write
            // them back.
            StartListening();
            // Raised by hand because IsLoaded has a private auto setter with no notification.
            OnPropertyChanged("IsLoaded");
            Loaded?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateFilterFromConfig()
        {
            _filterStamp = Session.TestCreationConfig.QuestionsFilterStamp;
            SetFilter(Session.TestCreationConfig.QuestionsFilter);
        }

        private void SetFilter(QuestionsFilter filter)
        {
            var values = filter?.Values;
            foreach (var filtering in _filterings)
            {
                object value = null;
                // A null filter or a missing key passes null, which clears that filtering.
                values?.TryGetValue(filtering.Key, out value);
                filtering.SetValue(value);
            }
            // Always recounts, because every filtering value may have changed.
            _counting.ReExecute();
        }

        private void DoReset()
        {
            // Before loading there are no filterings to reset.
            if (!IsLoaded)
            {
                return;
            }

            StopListening();
            Session.TestCreationConfig.Reset();
            UpdateFilterFromConfig();
            StartListening();
        }

        private void GoNext()
        {
            // Rechecked because the command can be executed without a prior CanExecute check.
            if (!CanGoNext())
            {
                return;
            }
            ObjectFactory.Instance.Get<INavigationService>().ShowCreatePersonalTestProperties(GetFilter(), _counters.MatchAllCount);
        }

        /// <summary>
        /// Before the first count completes, _counters is null and counts as 0, so Next stays
        /// disabled.
        /// </summary>
        private bool CanGoNext() => !_counting.IsRunning.Value && (_counters?.MatchAllCount ?? 0) > 0;

        public QuestionsFilter GetFilter()
        {
            var filter = new QuestionsFilter();
            foreach (var filtering in _filterings)
            {
                // Builds a fresh filter on each call; filterings sharing a key overwrite each
                // other, and the last one wins.
                filter.Values[filtering.Key] = filtering.GetValue();
            }
            return filter;
        }

        private QuestionsLookup GetLookup()
        {
            var filter = GetFilter();
            return new QuestionsLookup
            {
                TestPurpose = _purpose,
                Filters = filter.Values
            };
        }

        private void OnFilterChange()
        {
            // Keeping the returned stamp stops OnStart from re-applying this screen's own change.
            _filterStamp = Session.TestCreationConfig.SetQuestionsFilter(GetFilter());
            _counting.ReExecute();
        }

        private void StartListening()
        {
            foreach (var filtering in _filterings)
            {
                filtering.OnChange = OnFilterChange;
            }
        }

        private void StopListening()
        {
            foreach (var filtering in _filterings)
            {
                filtering.OnChange = null;
            }
        }

        public Screen GetScreenInfo()
        {
            return new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.QBankCreateTestScreen };
        }
    }

    /// <summary>
    /// Subclasses supply the title, selection state and toggling; IsAccessible is true unless
    /// overridden.
    /// </summary>
    public abstract class QuestionFilterItem
    {
        public abstract string Title { get; }
        public abstract bool IsSelected();
        public abstract bool Toggle();
        public virtual bool IsAccessible => true;
    }
}
