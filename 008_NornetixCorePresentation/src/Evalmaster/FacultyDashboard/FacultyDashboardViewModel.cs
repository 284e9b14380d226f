/*
 * Drives the faculty evaluation dashboard for one group. It fetches the group's timeline and
 * assigned evaluations together, builds one Section per month on a background scheduler, and swaps
 * the result into the observable Sections collection. Which months are expanded lives in a shared
 * set of periods that the toggle commands edit. A rebuild without reset keeps the user's choices,
 * while a first load resets them to the open and upcoming months. Initialize must set the group
 * before any load.
 */
using Nornetix.Core.BusinessLogic.Evalmaster;
using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using System.Threading.Tasks;
using System.Windows.Input;
using Evaluation = Nornetix.Core.Presentation.Evalmaster.FacultyDashboard.Evaluation;
using System.Reactive.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using static Nornetix.Core.BusinessLogic.App;
using GalaSoft.MvvmLight.Command;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.Evalmaster.FacultyDashboard
{
    public class FacultyDashboardViewModel : ViewModel, IHasInitializer, IScreen, ITrackable
    {
        private readonly IApiService _api;
        private readonly INavigationService _navigation;
        private ObjectLink _group;
        private bool _loaded;
        /// <summary>
        /// Exposed read-only through Sections; each load replaces its contents with Set rather than
        /// replacing the collection.
        /// </summary>
        private readonly ObservableCollectionEx<Section> _sections = new ObservableCollectionEx<Section>();
        /// <summary>
        /// Periods currently expanded, shared with every ToggleCommand and read by BuildSections.
        /// </summary>
        private readonly HashSet<MonthOfYear> _expanded = new HashSet<MonthOfYear>();

        public FacultyDashboardViewModel(IApiService api, INavigationService navigation)
        {
            _api = api;
            _navigation = navigation;
            Sections = new ReadOnlyObservableCollection<Section>(_sections);
            Load = new AsyncOperation(LoadAsync);
            Refresh = new AsyncOperation(RefreshAsync);
        }

        #region IHasInitializer
        public void Initialize(object parameters) => Initialize((ObjectLink) parameters);

        public void Initialize(ObjectLink group)
        {
            _group = group;
        }
        #endregion

        public string Title => Localizer.Localize("Evalmaster");

        public ReadOnlyObservableCollection<Section> Sections { get; }
        public IAsyncOperation Load { get; }
        public IAsyncOperation Refresh { get; }

        /// <summary>
        /// Marks the screen loaded only after the first fetch with reset succeeds, so from then on
        /// OnStart switches to re-fetches that run outside Load.
        /// </summary>
        private async Task LoadAsync(CancellationToken ct)
        {
            var sections = await GetSections(true).ToTask(ct);
            _sections.Set(sections);
            _loaded = true;
        }

        private async Task RefreshAsync(CancellationToken ct)
        {
            var sections = await GetSections(false).ToTask(ct);
            _sections.Set(sections);
        }

        protected override void OnStart()
        {
            // After the first load, each start re-fetches without reset and applies the result on
            // the UI scheduler, with errors going to ExceptionHandler instead of the Load
            // operation.
            if (_loaded)
            {
                GetSections()
                    .ObserveOn(Schedulers.UI)
                    .Subscribe(data => { _sections.Set(data); },
                        error => { ExceptionHandler.Handle(error, false); });
            }
            else
            {
                Load.ExecuteIfNotRunning(false);
            }
        }

        /// <summary>
        /// Both requests start before the await, so they run at the same time. Publish().RefCount()
        /// shares one fetch among subscribers that are attached at once, and the work starts on the
        /// first subscription.
        /// </summary>
        private IObservable<List<Section>> GetSections(bool reset = false)
        {
            var setObservable = Observable.FromAsync(async ct =>
            {
                var timeline = _api.MonthlyEvaluations.GetTimeline(Tenant.Current.Id, _group.Id, CancellationToken.None);
                var evaluations = _api.MonthlyEvaluations.GetAssigned(Tenant.Current.Id, _group.Id, ct);
                await Task.WhenAll(timeline, evaluations).ConfigureAwait(false);
                return new { Timeline = timeline.Result, Evaluations = evaluations.Result};
            });

            return setObservable
                .ObserveOn(Schedulers.Background)
                .Select(data => BuildSections(data.Timeline, data.Evaluations, reset))
                .Publish()
                .RefCount();
        }

        private List<Section> BuildSections(Timeline timeline, IList<MonthlyEvaluationBrief> data, bool reset)
        {
            // Evaluations grouped by month; a month missing from this map gets an empty list
            // below.
            var map = data.GroupBy(e => e.Period).ToDictionary(g => g.Key, g => g.ToList());

            var periods = GetPeriods(DateTime.Now, timeline, data);

            // A reset drops the user's toggles, and the loop below refills the set with the open
            // and upcoming months.
            if (reset)
            {
                _expanded.Clear();
            }

            return periods.Select((period, i) =>
            {
                var evaluations = (map.TryGetValue(period, out var evaluation) ? evaluation : Enumerable.Empty<MonthlyEvaluationBrief>())
                    .Select(e => new Evaluation(e, _navigation));

                var isOpen = timeline.Open.Any(x => x.Contains(period));
                var isUpcoming = timeline.Upcoming.Any(x => x.Contains(period));

                if (reset && (isOpen || isUpcoming))
                {
                    _expanded.Add(period);
                }

                // The frame comes from the first upcoming window holding the month, then from the
                // open windows; months in neither get a null TimeFrame.
                var frame = timeline.Upcoming.Concat(timeline.Open)
                    .FirstOrDefault(x => x.Contains(period))?.Frame;

                var item = new Section(evaluations)
                {
                    Period = period,
                    IsOpen = isOpen,
                    Expanded = _expanded.Contains(period),
                    TimeFrame = GetFrameString(period, frame)
                };
                // Only open months get a command that pushes the trigger screen; other months get
                // a command whose action is empty.
                item.Toggle = new ToggleCommand(_expanded, item);
                item.CreateEvaluation = isOpen
                    ? (ICommand) new CreateCommand(_navigation, _group, period)
                    : new RelayCommand(() => { }, false);

                return item;
            }).ToList();
        }

        private class ToggleCommand : ICommand
        {
            private readonly HashSet<MonthOfYear> _set;
            private readonly Section _section;
            public ToggleCommand(HashSet<MonthOfYear> set, Section section)
            {
                _set = set;
                _section = section;
            }

            public bool CanExecute(object parameter) => true;

            public void Execute(object parameter)
            {
                // Expanded takes what Toggle returns for this period on the shared set.
                // BuildSections reads Expanded from that same set, so the choice outlives a
                // rebuild without reset.
                _section.Expanded = _set.Toggle(_section.Period);
            }

            public event EventHandler CanExecuteChanged;
        }

        private class CreateCommand : ICommand
        {
            private readonly INavigationService _navigation;
            private readonly TriggerEvaluationViewModel.Params _parameters;

            public CreateCommand(INavigationService navigation, ObjectLink group, MonthOfYear period)
            {
                _navigation = navigation;
                // Params are built once, so every execution pushes the trigger screen for the same
                // group and month.
                _parameters = new TriggerEvaluationViewModel.Params {Group = group, Period = period};
            }

            public bool CanExecute(object parameter) => true;

            public void Execute(object parameter)
            {
                _navigation.Push<TriggerEvaluationViewModel>(_parameters);
            }

            public event EventHandler CanExecuteChanged;
        }

        /// <summary>
        /// The current month is always listed, along with every month that has an evaluation or
        /// lies inside an open or upcoming window. Duplicates are dropped and the newest month
        /// comes first.
        /// </summary>
        private static IEnumerable<MonthOfYear> GetPeriods(DateTime now, Timeline timeline, IEnumerable<MonthlyEvaluationBrief> data)
        {
            var current = new MonthOfYear(now.Year, now.Month);
            return new[] {current}
                .Concat(data.Select(x => x.Period))
                .Concat(timeline.Open.SelectMany(x => x.GetPeriods()))
                .Concat(timeline.Upcoming.SelectMany(x => x.GetPeriods()))
                .Distinct()
                .OrderByDescending(x => x);
        }

        /// <summary>
        /// StartDay counts from the first of the period month and EndDay from the first of the next
        /// month. A March period with StartDay 5 and EndDay 10 gives FROM 05 MAR TILL 10 APR, and a
        /// null frame gives null.
        /// </summary>
        private static string GetFrameString(MonthOfYear period, TimelineFrame frame)
        {
            if (frame is null)
            {
                return null;
            }

            var from = new DateTime(period.Year, period.Month, 1).AddDays(frame.StartDay - 1);
            var till = new DateTime(period.Year, period.Month, 1).AddMonths(1).AddDays(frame.EndDay - 1);
            return $"FROM {from:dd MMM}".ToUpper() + $" TILL {till:dd MMM}".ToUpper();
        }

        public Screen GetScreenInfo()
        {
            return new Screen {Name = AnalyticsResources.EvalmasterFacultyDashboard};
        }
    }
}
