/*
 * Creates or edits one case log under a topic. Initialize takes a list whose first link is the
 * topic and whose second is the case log, or null for a new entry. Load then either fetches the
 * existing log or makes a new one dated now in UTC, loads hospitals with leading spaces trimmed
 * from their titles, and sets IsLoaded. Submit and delete both ask for confirmation, set IsBusy
 * while the service call runs and then go back. Errors go to ExceptionHandler through
 * WhenBecomeActive.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic.CaseLogs.Interfaces;
using Nornetix.Core.Data.CaseLogs;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.CaseLogs.FacultyMembers;
using Nornetix.Core.Presentation.Common;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.CaseLogs
{
    public class CaseLogEditorViewModel : ViewModel, ITrackable, IHasInitializer<IList<ObjectLink>>, IHasInitializer, ITitleProvider
    {
        private readonly ICaseLogsService _service;
        private readonly INavigationService _navigation;
        private readonly IAlertPresenter _alerts;
        private ObjectLink _topicLink;
        private ObjectLink _caseLogLink;
        private bool isBusy;

        public CaseLogEditorViewModel(ICaseLogsService service, INavigationService navigation, IAlertPresenter alerts)
        {
            _service = service;
            _navigation = navigation;
            _alerts = alerts;

            Load = new AsyncOperation(async ct =>
            {
                // After the first load, later starts do not refetch and do not overwrite edits
                // made to CurrentCaseLog.
                if (IsLoaded)
                {
                    return;
                }

                // Both branches use _topicLink, so Initialize must have run first.
                if (_caseLogLink is not null)
                {
                    CurrentCaseLog = await _service.GetTopicCaseLogById(_topicLink.Id, _caseLogLink.Id, ct);
                }
                else
                {
                    // A new log keeps the default Id of 0, which SubmitCaseLogAsync reads as not
                    // yet saved.
                    CurrentCaseLog = new CaseLog
                    {
                        TopicId = Convert.ToInt32(_topicLink.Id),
                        Date = DateTime.UtcNow
                    };
                }

                Hospitals = await _service.GetHospitals(ct);
                foreach (var hospital in Hospitals)
                {
                    // Changes the returned hospital objects in place, e.g. "  General" becomes
                    // "General".
                    hospital.Title = hospital.Title.TrimStart();
                }

                IsLoaded = true;
                // IsLoaded has a private setter without notification, so the change is raised
                // here.
                OnPropertyChanged(nameof(IsLoaded));
            });

            SubmitCaseLogCommand = new RelayCommand(ExecuteSubmitCaseLogCommand);
            DeleteCaseLogCommand = new RelayCommand(ExecuteDeleteCaseLogCommand);
            CancelCommand = new RelayCommand(() => _navigation.Back());
        }

        public IAsyncOperation Load { get; }

        public CaseLog CurrentCaseLog { get; private set; }

        public FacultyListViewModel FacultyCollection { get; private set; }

        public bool IsLoaded { get; private set; }

        public bool IsBusy
        {
            get => isBusy;
            set => this.SetAndRaiseIfChanged(ref isBusy, value, nameof(IsBusy));
        }

        public IEnumerable<ObjectLink> Hospitals { get; private set; }

        public ICommand SubmitCaseLogCommand { get; }

        public ICommand DeleteCaseLogCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// True only when Initialize received a case log link.
        /// </summary>
        public bool IsEditorMode => _caseLogLink is not null;

        public string Title
        {
            get
            {
                if (_caseLogLink is not null)
                {
                    // For example, a link with id 42 gives "Case #42".
                    return "Case #" + _caseLogLink.Id;
                }

                return "Log Case (CPT)";
            }
        }

        private void ExecuteDeleteCaseLogCommand()
        {
            ConfirmAndExecute(DeleteCaseLogAsync);
        }

        private void ExecuteSubmitCaseLogCommand()
        {
            ConfirmAndExecute(SubmitCaseLogAsync);
        }

        /// <summary>
        /// Only the exact answer "Yes" continues; "No" or any other result returns before IsBusy is
        /// touched.
        /// </summary>
        private async void ConfirmAndExecute(Func<Task> action)
        {
            string answer = await _alerts.ConfirmAsync("Are you sure?", new[] { "Yes", "No" });
            if (!"Yes".Equals(answer))
            {
                return;
            }

            IsBusy = true;
            try
            {
                await action();
            }
            catch (Exception e)
            {
                // Errors from the service call are caught here and passed on through
                // WhenBecomeActive.
                WhenBecomeActive(() => ExceptionHandler.Handle(e, true), true);
            }
            finally
            {
                // Cleared in finally, so a failed call still ends the busy state.
                IsBusy = false;
            }
        }

        public async Task DeleteCaseLogAsync()
        {
            await _service.DeleteCaseLog(CurrentCaseLog.Id.ToString(), CancellationToken.None);
            // Going back is handed to WhenBecomeActive instead of being called straight after the
            // await.
            WhenBecomeActive(() => _navigation.Back(), false);
        }

        public async Task SubmitCaseLogAsync()
        {
            // An Id of 0 means the log was created in Load and is added; any other Id updates the
            // stored log.
            if (CurrentCaseLog.Id == 0)
            {
                await _service.AddNewCaseLog(CurrentCaseLog, CancellationToken.None);
            }
            else
            {
                await _service.UpdateCaseLog(CurrentCaseLog, CancellationToken.None);
            }

            WhenBecomeActive(() => _navigation.Back(), false);
        }

        public Screen GetScreenInfo()
        {
            return new Screen { Name = AnalyticsResources.CaseLogEditor };
        }

        public void Initialize(IList<ObjectLink> parameters)
        {
            // The list needs at least two entries; the second may be null to start a new log.
            _topicLink = parameters[0];
            _caseLogLink = parameters[1];
            // Each Initialize call makes a new faculty list view model.
            FacultyCollection = ViewModelFactory.Instance.Faculty();
        }

        public void Initialize(object parameters)
        {
            Initialize((IList<ObjectLink>)parameters);
        }

        protected override void OnStart()
        {
            // Runs on every start; the IsLoaded check inside Load makes repeat runs do nothing.
            Load.ExecuteIfNotRunning(false);
        }
    }
}
