/*
 * Drives the resident's evaluation dashboard. It fetches the chronology for one group, turns each
 * month into a DashboardSection of DashboardItems, and opens either the submit screen or a
 * finished evaluation when a row is chosen. Initialize must supply the group before Load runs,
 * because LoadData reads its Id. Submissions come back through the messenger under a per-instance
 * token, and matching rows are patched in place instead of reloading.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Evalmaster;
using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Localization;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.Evalmaster.Dashboard
{
    public class ResidentDashboardViewModel : ViewModel, IScreen, ITrackable, IHasInitializer<ObjectLink>, IHasInitializer
    {
        private readonly INavigationService _navigation;
        private readonly IMonthlyEvaluationHttpService _service;
        private readonly IMessenger _messenger;
        private ObjectLink _group;
        /// <summary>
        /// New random value per instance; the messenger registration and the Params handed to the
        /// submit screen in Open both carry it.
        /// </summary>
        private readonly Guid _token;
        private MessageReceiver<SubmitEvaluationMessage> _receiver;
        private readonly List<DashboardSection> _sections = new List<DashboardSection>();

        public ResidentDashboardViewModel(INavigationService navigation, IMonthlyEvaluationHttpService service,
            IMessenger messenger)
        {
            _token = Guid.NewGuid();
            _navigation = navigation;
            _service = service;
            _messenger = messenger;
            Load = new AsyncOperation(LoadChronology);
            Refresh = new AsyncOperation(RefreshChronology);
        }

        #region IHasInitializer

        public void Initialize(ObjectLink group)
        {
            _group = group;
        }

        public void Initialize(object parameters) => Initialize((ObjectLink) parameters);

        #endregion

        public bool IsLoaded { get; private set; }
        public IAsyncOperation Load { get; }
        public IAsyncOperation Refresh { get; }

        public string Title => Localizer.Localize("Evalmaster");

        public IList<DashboardSection> Sections => _sections;

        /// <summary>
        /// Indexes are positions in Sections and in that section's Items. Only Available rows open
        /// the submit screen and only Completed rows open the stored evaluation; any other status
        /// does nothing.
        /// </summary>
        public void Open(int setIndex, int itemIndex)
        {
            var section = _sections[setIndex];
            var item = section.Items[itemIndex];

            if (item.Status == EvaluationStatus.Available)
            {
                var param = new SubmitEvaluationViewModel.Params
                {
                    Group = _group,
                    EvaluationType = item.Type,
                    Period = _sections[setIndex].Period,
                    Token = _token,
                };

                _navigation.Push<SubmitEvaluationViewModel>(param);
            }
            else if (item.Status == EvaluationStatus.Completed)
            {
                _navigation.ShowMonthlyEvaluation(item.EvaluationId);
            }
        }

        protected override void OnStartup()
        {
            // Registered here and removed in OnDestroy, so submit messages are handled only while
            // the screen lives.
            _receiver = new MessageReceiver<SubmitEvaluationMessage>(this, UpdateChronology);
            _messenger.Register(_receiver, _token);
        }

        protected override void OnStart()
        {
            // Later starts skip reloading; after the first load only Refresh fetches again.
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning(false);
            }
        }

        protected override void OnDestroy()
        {
            _messenger.Unregister(_receiver);
        }

        private async Task LoadChronology(CancellationToken ct)
        {
            await LoadData(ct);

            // Set only after LoadData completes; if it throws, IsLoaded stays false and the next
            // OnStart tries again.
            IsLoaded = true;
            OnPropertyChanged(nameof(IsLoaded));
        }

        private async Task RefreshChronology(CancellationToken ct)
        {
            if (!IsLoaded)
            {
                return;
            }

            await LoadData(ct);
        }

        private async Task LoadData(CancellationToken ct)
        {
            var data = await _service.GetChronology(Tenant.Current, _group.Id, null, ct);
            // Collects the periods whose sections are currently collapsed, so a reload keeps them
            // collapsed even while their window is still open.
            var expanded = new HashSet<MonthOfYear>(_sections.Where(x => !x.Expanded).Select(x => x.Period));
            var time = DateTime.UtcNow;

            // Built aside and swapped in after the await, so Sections never shows a half-filled
            // list.
            var sections = new List<DashboardSection>();
            foreach (var set in data.Items)
            {
                // A month starts expanded only if its window has not ended yet and it was not
                // collapsed before this reload.
                var section = new DashboardSection
                {
                    Period = set.Period,
                    Expanded = set.EvaluationPeriodEndDate > time && !expanded.Contains(set.Period),
                };

                foreach (var item in set.Items)
                {
                    // TimeFrame reads like FROM 05 MAR TILL 10 APR. An empty Recipient key gives
                    // no recipient, and any other key is looked up in data.Recipients. A score of
                    // 3.456 shows as 3.5 and a null score stays null.
                    var dashboard = new DashboardItem
                    {
                        Month = set.Period.AsMonthString(),
                        TimeFrame = $"FROM {set.EvaluationPeriodStartDate:dd MMM}".ToUpper() +
                                    $" TILL {set.EvaluationPeriodEndDate:dd MMM}".ToUpper(),
                        Recipient = string.IsNullOrEmpty(item.Recipient) ? null : data.Recipients[item.Recipient],
                        Status = item.Status,
                        Type = item.StaffType,
                        EvaluationId = item.EvaluationId,
                        AverageScore = item.AverageScore?.ToString("F1"),
                    };

                    // A Waiting row whose window starts after now is shown as Upcoming, and only
                    // Upcoming rows get an opening message.
                    if (item.Status == EvaluationStatus.Waiting && set.EvaluationPeriodStartDate > time)
                    {
                        dashboard.Status = EvaluationStatus.Upcoming;
                    }

                    dashboard.UpcomingMessage = dashboard.Status == EvaluationStatus.Upcoming
                        ? $"Evaluation window will open on {set.EvaluationPeriodStartDate:MMMM dd}"
                        : null;

                    section.Items.Add(dashboard);
                }

                sections.Add(section);
            }

            _sections.Clear();
            _sections.AddRange(sections);
            OnPropertyChanged(nameof(Sections));
        }

        private void UpdateChronology(IEnumerable<SubmitEvaluationMessage> messages)
        {
            // HandleMessage sits left of || so every message is applied; with changed first,
            // short-circuiting would skip all messages after the first hit. Sections is raised
            // once if any row changed.
            var aggregated = messages.Aggregate(false, (changed, message) => HandleMessage(message) || changed);
            if (aggregated)
            {
                OnPropertyChanged(nameof(Sections));
            }
        }

        private bool HandleMessage(SubmitEvaluationMessage message)
        {
            // Only an Available row of the message's month and type is switched to Submitted,
            // taking the message's recipient and evaluation id; anything else is left alone and
            // reported as unchanged.
            var section = _sections.FirstOrDefault(x => x.Period.Equals(message.Period));
            var result = section.ItemOfType(message.StaffType);

            if (result != null && result.Status == EvaluationStatus.Available)
            {
                result.Recipient = message.Recipient;
                result.Status = EvaluationStatus.Submitted;
                result.EvaluationId = message.EvaluationId;
                return true;
            }

            return false;
        }

        public Screen GetScreenInfo()
        {
            return new Screen {Name = AnalyticsResources.EvalmasterResidentDashboard};
        }
    }
}
