/*
 * Drives a learning dashboard screen. It fetches one dashboard snapshot for the current tenant and
 * day from api.UserDashboard.Get, and UpdateWith spreads its sections over six Activities widgets,
 * a sessions widget, the available modes, a plan progress tracker and a countdown timer. Load runs
 * the first fetch once and restores the mode last chosen for this tenant from settings. Later
 * fetches go through RunRefresh, which callers share while one is in flight; it is reached from
 * Refresh, from each restart in OnStart, and from configuration messages received between OnStart
 * and OnStop. Busy is derived from the running state of the six take-scheduled-items operations.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Data;
using Nornetix.Core.Data.StudyPlans;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.Core.Presentation.QBank;
using Nornetix.Core.Presentation.SmartLearning;
using Nornetix.Core.Presentation.SmartLearning.GeneticSessions;
using Nornetix.Core.Presentation.StudyPlans;
using Microsoft.Toolkit.Mvvm.Messaging;

namespace Nornetix.Core.Presentation
{
    /// <summary>
    /// The view model is registered as a messenger recipient only between OnStart and OnStop, so
    /// configuration messages trigger refreshes only while the screen is started.
    /// </summary>
    public class UserDashboardViewModel : ViewModel, IScreen, ITrackable, ITitleProvider,
        IRecipient<ConfigurationUpdatedMessage>
    {
        private readonly IApiService api;
        private readonly INavigationService navigation;
        private readonly ISettings settings;
        private readonly IMessenger messenger;

        private bool loaded;
        /// <summary>
        /// In-flight refresh task, kept so overlapping refresh requests share one request instead
        /// of starting parallel fetches.
        /// </summary>
        private Task refreshing;
        private bool busy;
        private readonly TimeLeftTimer timer = new TimeLeftTimer();
        /// <summary>
        /// The six Activities instances live as long as the view model and are reused on every
        /// refresh. The public properties below either expose them or hold null when the snapshot
        /// lacks that section.
        /// </summary>
        private readonly Activities cardsLearning = new Activities("Learn");
        private readonly Activities cardsReinforcement = new Activities("Reinforce");
        private readonly Activities learning = new Activities("Learn");
        private readonly Activities reinforcement = new Activities("Reinforce");
        private readonly Activities cards = new Activities("Learn & Reinforce");
        private readonly Activities questions = new Activities("Learn & Reinforce");
        private readonly SessionsWidget sessions;
        /// <summary>
        /// Starts at 1, which is Combined in the default Modes array. Load then replaces it with
        /// the stored mode.
        /// </summary>
        private int selectedModeIndex = 1;
        private PlanTrack planInfo;
        /// <summary>
        /// Link fields are overwritten on every UpdateWith. The view commands read them when they
        /// execute, not when they are created, so they always use the latest snapshot.
        /// </summary>
        private StudyPlanDayLink cardsDayLink;
        private StudyPlanDayLink dayLink;
        private StudyPlanDayLink dailyQuestionsDayLink;
        private ResourceLink questionsLink;
        private ResourceLink cardsLink;
        private ResourceLink dailyCardsLink;
        private ResourceLink dailyQuestionsLink;
        private DateTime date;

        /// <summary>
        /// The default list includes Genetic. UpdateModes drops it when a snapshot has no genetic
        /// sessions.
        /// </summary>
        public ActivityMode[] Modes { get; private set; } =
            { ActivityMode.Normal, ActivityMode.Combined, ActivityMode.Genetic };

        public UserDashboardViewModel(IApiService api, INavigationService navigation, ISettings settings,
            IMessenger messenger)
        {
            this.api = api;
            this.navigation = navigation;
            this.settings = settings;
            this.messenger = messenger;

            // Every take command notifies RefreshBusyState on state changes, so Busy tracks all
            // six operations together.
            cardsLearning.TakeScheduledItems = Activities.TakeScheduledItemsAsCards(cardsLearning);
            cardsLearning.ViewActivities = new RelayCommand(() => ShowStudyPlanDay(cardsDayLink));
            cardsLearning.TakeScheduledItems.StateChanged += (sender, args) => RefreshBusyState();
            cardsReinforcement.TakeScheduledItems = Activities.TakeScheduledItemsAsCards(cardsReinforcement);
            cardsReinforcement.ViewActivities = new RelayCommand(ShowScheduledCards);
            cardsReinforcement.TakeScheduledItems.StateChanged += (sender, args) => RefreshBusyState();
            learning.TakeScheduledItems = Activities.TakeScheduledItemsAsQuestions(learning);
            // For question learning, both view commands are the same command and open the study
            // plan day behind dayLink.
            learning.ViewActivities = learning.ViewIncompleteActivities = new RelayCommand(() => ShowStudyPlanDay(dayLink));
            learning.TakeScheduledItems.StateChanged += (sender, args) => RefreshBusyState();
            reinforcement.TakeScheduledItems = Activities.TakeScheduledItemsAsQuestions(reinforcement);
            reinforcement.ViewActivities = new RelayCommand(ShowScheduledQuestions);
            reinforcement.TakeScheduledItems.StateChanged += (sender, args) => RefreshBusyState();
            cards.TakeScheduledItems = Activities.TakeScheduledItemsAsCards(cards);
            cards.ViewActivities = new RelayCommand(ShowDailyCards);
            cards.TakeScheduledItems.StateChanged += (sender, args) => RefreshBusyState();
            questions.TakeScheduledItems = Activities.TakeScheduledItemsAsQuestions(questions);
            questions.ViewActivities = new RelayCommand(ShowDailyQuestions);
            questions.ViewIncompleteActivities = new RelayCommand(() => ShowStudyPlanDay(dailyQuestionsDayLink));
            questions.TakeScheduledItems.StateChanged += (sender, args) => RefreshBusyState();

            sessions = new SessionsWidget(Lifecyle, navigation, api);

            // Sets the date before Load exists, so the first fetch always has a concrete day.
            SetDate(DateTime.Today);

            Load = new AsyncOperation(async ct =>
            {
                // Repeat executions after a successful load do nothing. Reloading goes through
                // Refresh instead.
                if (IsLoaded)
                    return;

                var screen = await api.UserDashboard.Get(Tenant.Current.Id, date, ct);
                UpdateWith(screen);

                // UpdateWith has already adjusted Modes, so a stored Genetic mode is not found
                // when genetic sessions are absent. A stored 0 (nothing saved) also matches no
                // mode. Example: stored 3 with Modes {Normal, Combined} gives -1, which falls back
                // to Combined at index 1.
                var lastUsedIndex = Array.IndexOf(Modes, LastUsedMode);
                SelectedModeIndex = lastUsedIndex >= 0
                    ? lastUsedIndex
                    : Array.IndexOf(Modes, ActivityMode.Combined);

                // Set only after the fetch and update succeed, so a failed Load leaves the screen
                // unloaded and retryable.
                IsLoaded = true;
            });
            Refresh = new AsyncOperation(ct =>
            {
                // Re-reads today's date first, so a refresh after midnight fetches the new day and
                // updates the Date text.
                SetDate(DateTime.Today);
                
                // Refresh is silent, so widgets keep their current content without loading flags.
                // Before the first load it does nothing.
                return IsLoaded
                    ? RunRefresh(true, ct)
                    : Task.CompletedTask;
            });
        }

        public string Title => "Symera";
        public IAsyncOperation Load { get; }
        public IAsyncOperation Refresh { get; }

        private ActivityMode LastUsedMode
        {
            // The key includes the tenant id, so each tenant remembers its own mode. 0 is returned
            // when nothing is stored.
            get => (ActivityMode)settings.Get($"UserDashboardMode.{Tenant.Current.Id}", 0);
            set => settings.Set($"UserDashboardMode.{Tenant.Current.Id}", (int)value);
        }

        public bool IsLoaded
        {
            get => loaded;
            set => this.SetAndRaiseIfChanged(ref loaded, value);
        }

        public bool Busy
        {
            get => busy;
            set => this.SetAndRaiseIfChanged(ref busy, value);
        }

        /// <summary>
        /// Shows the weekday name, full month name and day number, without a year.
        /// </summary>
        public string Date => date.ToString("dddd, MMMM d");
        
        public TimeLeftTimer Timer => timer;

        public int SelectedModeIndex
        {
            get => selectedModeIndex;
            set
            {
                // The mode is persisted only on a real change, so setting the same index writes
                // nothing.
                if (!this.SetAndRaiseIfChanged(ref selectedModeIndex, value))
                    return;

                LastUsedMode = GetSelectedMode();
            }
        }

        public Activities CardsLearning { get; private set; }
        public Activities CardsReinforcement { get; private set; }
        public Activities Learning { get; private set; }
        public Activities Reinforcement { get; private set; }
        public Activities Cards { get; private set; }
        public Activities Questions { get; private set; }

        public SessionsWidget Sessions { get; private set; }

        public PlanTrack PlanInfo
        {
            get => planInfo;
            private set => this.SetAndRaiseIfChanged(ref planInfo, value);
        }

        public ActivityMode GetSelectedMode()
        {
            // An out-of-range index yields default(ActivityMode), which is 0 and not one of the
            // declared modes.
            return selectedModeIndex >= 0 && selectedModeIndex < Modes.Length ? Modes[selectedModeIndex] : default;
        }

        protected override void OnStart()
        {
            // The first start loads. Later starts refresh with loading indicators, and any failure
            // is only observed, not rethrown.
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
            }
            else
            {
                ObserveFailure(RunRefresh(false, CancellationToken.None));
            }
                

            // Registration and the timer are paired with OnStop, which undoes both.
            messenger.RegisterAll(this);
            timer.Start();
        }

        protected override void OnStop()
        {
            messenger.UnregisterAll(this);
            timer.Stop();
        }

        private void SetDate(DateTime value)
        {
            if (date != value)
            {
                date = value;
                OnPropertyChanged(nameof(Date));
            }
        }

        /// <summary>
        /// With silent false, every widget shows a loading state until the fetch ends. On success
        /// each Update method clears its own flag; on failure the catch clears them all before
        /// rethrowing.
        /// </summary>
        private Task RunRefresh(bool silent, CancellationToken ct)
        {
            async Task Run()
            {
                try
                {
                    var screen = await api.UserDashboard.Get(Tenant.Current.Id, date, ct);
                    UpdateWith(screen);
                }
                catch
                {
                    reinforcement.Loading = false;
                    learning.Loading = false;
                    cardsLearning.Loading = false;
                    cardsReinforcement.Loading = false;
                    cards.Loading = false;
                    questions.Loading = false;
                    sessions.Loading = false;
                    throw;
                }
            }

            if (!silent)
            {
                reinforcement.Loading = true;
                learning.Loading = true;
                cardsLearning.Loading = true;
                cardsReinforcement.Loading = true;
                cards.Loading = true;
                questions.Loading = true;
                sessions.Loading = true;
            }

            // A refresh already in flight is returned as is. The caller's silent flag still sets
            // loading flags, but its cancellation token is not used by the running fetch.
            if (refreshing == null || refreshing.IsCompleted)
            {
                refreshing = Run();
            }

            return refreshing;
        }

        private static void ObserveFailure(Task task)
        {
            // Reading Exception in a continuation that runs only on fault marks the exception as
            // observed, so a failed background refresh does not surface as an unobserved task
            // exception.
            task.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// UpdateModes runs after the section updates and reads GeneticSessions from the same
        /// snapshot. The timer is set last, from the reinforcement window.
        /// </summary>
        private void UpdateWith(UserDashboard data)
        {
            UpdateCardsLearning(data.CardsLearning);
            UpdateCardsReinforcement(data.CardsReinforcement);
            UpdateQuestionsLearning(data.Learning);
            UpdateQuestionsReinforcement(data.Reinforcement);
            UpdateDailyCards(data.Cards);
            UpdateDailyQuestions(data.Questions);
            UpdateSessions(data.GeneticSessions);
            UpdateModes(data);
            UpdatePlanInfo(data);
            UpdateTimer(data);
        }

        private void UpdateQuestionsLearning(ActivityInfo data)
        {
            // The link is cleared when the section is missing, and ShowStudyPlanDay then ignores
            // the command.
            dayLink = data?.StudyPlanDayLink;
            learning.Loading = false;
            
            if (data != null)
            {
                learning.UpdateQuestions(data);
                CleanupCounts(learning);
                learning.MarkUpdated();

                // Learning is published only once data arrives. Unlike the card and daily
                // sections, it is not reset to null when a later snapshot omits the section.
                if (Learning != learning)
                {
                    Learning = learning;
                    OnPropertyChanged(nameof(Learning));
                }
            }
        }

        private void UpdateQuestionsReinforcement(ActivityInfo data)
        {
            // The reinforcement section supplies the link used by ShowScheduledQuestions.
            questionsLink = data?.QuestionsLink;
            reinforcement.Loading = false;
            
            if (data != null)
            {
                reinforcement.UpdateQuestions(data);
                CleanupCounts(reinforcement);
                reinforcement.MarkUpdated();

                if (Reinforcement != reinforcement)
                {
                    Reinforcement = reinforcement;
                    OnPropertyChanged(nameof(Reinforcement));
                }
            }
        }

        private void UpdateCardsLearning(ActivityInfo data)
        {
            cardsDayLink = data?.StudyPlanDayLink;
            cardsLearning.Loading = false;

            if (data != null)
            {
                cardsLearning.UpdateCards(data);
                CleanupCounts(cardsLearning);
                cardsLearning.MarkUpdated();
            }

            // A missing section sets the public property to null, which hides it. PropertyChanged
            // is raised only when the exposed reference actually changes.
            var updated = data != null ? cardsLearning : null;
            
            if (CardsLearning != updated)
            {
                CardsLearning = updated;
                OnPropertyChanged(nameof(CardsLearning));
            }
        }

        private void UpdateCardsReinforcement(ActivityInfo data)
        {
            // When the section is missing the link becomes null, and ShowScheduledCards still
            // pushes the listing with that null source.
            cardsLink = data?.CardsLink;
            cardsReinforcement.Loading = false;

            if (data != null)
            {
                cardsReinforcement.UpdateCards(data);
                CleanupCounts(cardsReinforcement);
                cardsReinforcement.MarkUpdated();
            }

            var updated = data != null ? cardsReinforcement : null;

            if (CardsReinforcement != updated)
            {
                CardsReinforcement = updated;
                OnPropertyChanged(nameof(CardsReinforcement));
            }
        }

        private void UpdateDailyCards(ActivityInfo data)
        {
            dailyCardsLink = data?.CardsLink;
            cards.Loading = false;

            if (data != null)
            {
                cards.UpdateCards(data);
                // Daily sections clear the combined Cards and Questions totals, while the learning
                // and reinforcement sections clear the four per-kind counts.
                CleanupCombinedCounts(cards);
                cards.MarkUpdated();
            }
            
            var updated = data != null ? cards : null;

            if (Cards != updated)
            {
                Cards = updated;
                OnPropertyChanged(nameof(Cards));
            }
        }

        private void UpdateDailyQuestions(ActivityInfo data)
        {
            // The daily questions section supplies two links: a study plan day for incomplete
            // items and a question listing for the full list.
            dailyQuestionsDayLink = data?.StudyPlanDayLink;
            dailyQuestionsLink = data?.QuestionsLink;
            questions.Loading = false;
            
            if (data != null)
            {
                questions.UpdateQuestions(data);
                CleanupCombinedCounts(questions);
                questions.MarkUpdated();
            }

            var updated = data != null ? questions : null;
            
            if (Questions != updated)
            {
                Questions = updated;
                OnPropertyChanged(nameof(Questions));
            }
        }

        private void UpdateSessions(SessionsInfo data)
        {
            sessions.Loading = false;

            if (data != null)
            {
                // Sessions keeps its last content when data is missing; it is only hidden through
                // the null property.
                sessions.Update(data);
            }

            var visible = data != null ? sessions : null;
            
            if (Sessions != visible)
            {
                Sessions = visible;
                OnPropertyChanged(nameof(Sessions));
            }
        }

        private void UpdateModes(UserDashboard data)
        {
            var geneticModeAvailable = data.GeneticSessions != null;
            var geneticModeShown = Modes.Contains(ActivityMode.Genetic);
            // Returns early when the Genetic option already matches what the snapshot offers, so
            // Modes is replaced only on a real change.
            if (geneticModeAvailable == geneticModeShown)
                return;

            var modes = geneticModeAvailable
                ? new[] { ActivityMode.Normal, ActivityMode.Combined, ActivityMode.Genetic }
                : new[] { ActivityMode.Normal, ActivityMode.Combined };

            // When Genetic disappears while index 2 is selected, the index resets to 0. This runs
            // before Modes is swapped, so the setter persists Normal, which is index 0 in both
            // arrays.
            if (SelectedModeIndex > modes.Length - 1)
                SelectedModeIndex = default;
            
            Modes = modes;
            OnPropertyChanged(nameof(Modes));
        }

        private void UpdatePlanInfo(UserDashboard data)
        {
            if (data.Track != null)
            {
                // The existing PlanTrack is reused, so bindings keep the same object. A new one is
                // created only when none is shown yet.
                var values = PlanInfo ?? new PlanTrack(navigation);
                values.Update(data.Track);
                PlanInfo = values;
            }
            else
            {
                PlanInfo = null;
            }
        }

        private void UpdateTimer(UserDashboard data)
        {
            // A missing reinforcement window becomes DateTime.MinValue, which the timer treats as
            // already passed, so it shows zero and stops ticking.
            timer.Set(data.Reinforcement?.Window?.End ?? DateTime.MinValue);
        }

        private void CleanupCounts(Activities activites)
        {
            // The cleaned counts are assigned back to the property, so the reset holds whether
            // ContentCounts is a value or a reference.
            Activities.ContentCounts Cleanup(Activities.ContentCounts counts)
            {
                counts.LearningCards = default;
                counts.ReinforcementCards = default;
                counts.LearningQuestions = default;
                counts.ReinforcementQuestions = default;
                return counts;
            }

            activites.DueContentCounts = Cleanup(activites.DueContentCounts);
            activites.DoneContentCounts = Cleanup(activites.DoneContentCounts);
        }

        private void CleanupCombinedCounts(Activities activities)
        {
            Activities.ContentCounts Cleanup(Activities.ContentCounts counts)
            {
                counts.Cards = default;
                counts.Questions = default;
                return counts;
            }

            activities.DueContentCounts = Cleanup(activities.DueContentCounts);
            activities.DoneContentCounts = Cleanup(activities.DoneContentCounts);
        }

        private void RefreshBusyState()
        {
            // Busy is true while any one of the six take operations is running. For example, with
            // only cards running, Busy stays true until that operation leaves the Running state.
            Busy = reinforcement.TakeScheduledItems.State == AsyncOperationState.Running
                   || learning.TakeScheduledItems.State == AsyncOperationState.Running
                   || cardsLearning.TakeScheduledItems.State == AsyncOperationState.Running
                   || cardsReinforcement.TakeScheduledItems.State == AsyncOperationState.Running
                   || cards.TakeScheduledItems.State == AsyncOperationState.Running
                   || questions.TakeScheduledItems.State == AsyncOperationState.Running;
        }

        private void ShowStudyPlanDay(StudyPlanDayLink link)
        {
            if (link == null)
                return;
            
            // If the group id does not parse, the passed group id is 0.
            int.TryParse(link.GroupId, out var doc);
            // The link's day is 1-based and DayIndex is 0-based, so day 1 opens index 0.
            var day = link.Day - 1;
            var parameters = new StudyPlanDaysViewModel.Params
            {
                Plan = link.StudyPlan,
                DayIndex = day,
                Reading = true,
                PassGroupId = doc,
                IsCustomStudyPlan = true
            };

            navigation.Push<StudyPlanDaysViewModel>(parameters);
        }

        private void ShowScheduledQuestions()
        {
            navigation.Push<QuestionListingViewModel>(new QuestionListingViewModel.Params
            {
                Title = "Daily Reinforcement Questions",
                Source = questionsLink,
            });
        }

        private void ShowScheduledCards()
        {
            navigation.Push<CardsListingViewModel>(new CardsListingViewModel.Params
            {
                Title = "Daily Reinforcement Cards",
                Source = cardsLink,
            });
        }

        private void ShowDailyCards()
        {
            navigation.Push<CardsListingViewModel>(new CardsListingViewModel.Params
            {
                Title = "Daily Cards",
                Source = dailyCardsLink,
            });
        }

        private void ShowDailyQuestions()
        {
            navigation.Push<QuestionListingViewModel>(new QuestionListingViewModel.Params
            {
                Title = "Daily Questions",
                Source = dailyQuestionsLink,
            });
        }

        public enum ActivityMode
        {
            /// <summary>
            /// Values start at 1, so 0 (an unset setting or an out-of-range index) never equals a
            /// declared mode.
            /// </summary>
            Normal = 1, Combined = 2, Genetic = 3
        }

        void IRecipient<ConfigurationUpdatedMessage>.Receive(ConfigurationUpdatedMessage message)
        {
            // A configuration change triggers a visible refresh, because the fetched content may
            // differ under the new configuration.
            ObserveFailure(RunRefresh(false, CancellationToken.None));
        }

        /// <summary>
        /// Supplies the analytics screen name for ITrackable.
        /// </summary>
        public Screen GetScreenInfo()
        {
            return new Screen
            {
                Name = "Learning Dashboard",
            };
        }

        /// <summary>
        /// Observable view of the plan progress from the last snapshot. It keeps that snapshot so
        /// its commands can navigate to the plan it describes.
        /// </summary>
        public class PlanTrack : ObservableObject
        {
            private int expectedCompletion;
            private int completion;
            private int mastery;
            private string startDate;
            private string endDate;
            private ProgressState state;
            private string stateDescription;
            private TimelinePosition position;
            private string title;
            private ProgressTrack data;

            public PlanTrack(INavigationService navigation)
            {
                ViewCalendar = new RelayCommand(() =>
                {
                    // ViewCalendar does nothing until Update has stored a snapshot.
                    if (data != null)
                    {
                        var study = new Data.Common.ObjectLink(data.Plan.Id, data.Plan.Title);
                        var id = Convert.ToInt32(data.Group.Id);
                        navigation.ShowStudyPlan(study, id);
                    }
                }, true);
                ShowLearningGoals = new RelayCommand(() =>
                    navigation.Push<LearningGoalsViewModel>(), true);
            }
            
            public event EventHandler Updated;
            
            public string Title
            {
                get => title;
                set => this.SetAndRaiseIfChanged(ref title, value);
            }
            
            public int ExpectedCompletion
            {
                get => expectedCompletion;
                private set => this.SetAndRaiseIfChanged(ref expectedCompletion, value);
            }

            public int Completion
            {
                get => completion;
                private set => this.SetAndRaiseIfChanged(ref completion, value);
            }

            public int Mastery 
            {
                get => mastery;
                private set => this.SetAndRaiseIfChanged(ref mastery, value);
            }

            public string StartDate
            {
                get => startDate;
                private set => this.SetAndRaiseIfChanged(ref startDate, value);
            }

            public string EndDate
            {
                get => endDate;
                private set => this.SetAndRaiseIfChanged(ref endDate, value);
            }

            public ProgressState State
            {
                get => state;
                private set => this.SetAndRaiseIfChanged(ref state, value);
            }

            public string StateDescription
            {
                get => stateDescription;
                set => this.SetAndRaiseIfChanged(ref stateDescription, value);
            }

            public TimelinePosition Timeline
            {
                get => position;
                set => this.SetAndRaiseIfChanged(ref position, value);
            }

            public ICommand ViewCalendar { get; }
            public ICommand ShowLearningGoals { get; }

            /// <summary>
            /// State is resolved after Completion and ExpectedCompletion are assigned because it
            /// reads those properties. Updated is raised last, once every value is current.
            /// </summary>
            internal void Update(ProgressTrack data)
            {
                this.data = data;

                ExpectedCompletion = data.ExpectedCompletion;
                Completion = data.Completion;
                Mastery = data.Mastery;
                State = ResolveState(Completion, ExpectedCompletion);
                StateDescription = GetStateDescription(State);
                Title = data.Plan.Title;
                StartDate = data.Plan.StartDate.ToString("MM/dd/yyyy");
                // The plan's last day is the start plus Duration minus 1 days. A 30-day plan
                // starting on some day ends 29 days later.
                EndDate = data.Plan.StartDate.AddDays(data.Plan.Duration - 1).ToString("MM/dd/yyyy");

                // The day is 1-based: the start date gives 1, a date before the start gives 0 or
                // less (Started false), and day 31 of a 30-day plan makes Finished true.
                var day = (data.Date - data.Plan.StartDate).Days + 1;
                var total = data.Plan.Duration;

                Timeline = new TimelinePosition(day, total);
                
                Updated?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>
            /// Completion 40 against an expected 50 gives Behind, 50 against 50 gives OnTrack, and
            /// 60 against 50 gives Ahead.
            /// </summary>
            private static ProgressState ResolveState(int value, int expected)
            {
                var state = ProgressState.OnTrack;

                if (value > expected)
                    state = ProgressState.Ahead;
                else if (value < expected)
                    state = ProgressState.Behind;

                return state;
            }

            private static string GetStateDescription(ProgressState state)
            {
                switch (state)
                {
                    case ProgressState.Behind: return "You are behind";
                    case ProgressState.OnTrack: return "You are on track";
                    case ProgressState.Ahead: return "You are ahead";
                    default: return string.Empty;
                }
            }

            public enum ProgressState
            {
                Behind = -1, OnTrack = 0, Ahead = 1
            }

            public struct TimelinePosition
            {
                public TimelinePosition(int day, int total)
                {
                    Day = day;
                    Total = total;
                }
                
                public int Day { get; }
                public int Total { get; }
                public bool Started => Day > 0;
                public bool Finished => Day > Total;
            }
        }
        
        /// <summary>
        /// Countdown text to a UTC end time. While started, it recomputes once immediately and then
        /// once a minute, and pushes each result to the UI scheduler.
        /// </summary>
        public class TimeLeftTimer : ObservableObject
        {
            private string value;
            private DateTime end;
            private IDisposable timer;
            private bool started;

            public string Value
            {
                get => value;
                set => this.SetAndRaiseIfChanged(ref this.value, value);
            }
            
            internal void Set(DateTime date)
            {
                // Converted to UTC because each tick compares it against DateTime.UtcNow.
                end = date.ToUniversalTime();
                
                // While stopped, only the end is stored; Start picks it up. While running, the
                // subscription is replaced so the new end shows at once.
                if (started)
                {
                    timer?.Dispose();
                    timer = StartTimer();
                }
            }

            internal void Start()
            {
                started = true;
                timer = StartTimer();
            }

            internal void Stop()
            {
                timer?.Dispose();
                timer = null;
                started = false;
            }

            private IDisposable StartTimer()
            {
                // Ticks are moved to the UI scheduler before Value changes, so property change
                // notifications are raised there.
                return Timer(end)
                    .ObserveOn(Schedulers.UI)
                    .Subscribe(Update);
            }

            private void Update(TimeSpan timeLeft)
            {
                // Days appear only for spans of a day or more. For example, 1 day 3 h 5 min shows
                // "1.03:05 h" and 2 h 7 min shows "02:07 h".
                var format = timeLeft.Days > 0
                    ? @"d\.hh\:mm"
                    : "hh\\:mm";
                Value = timeLeft.ToString(format) + " h";
            }

            private static IObservable<TimeSpan> Timer(DateTime endTime)
            {
                return Observable.Create<TimeSpan>(observer =>
                {
                    var finish = endTime;
                    // The first tick fires at once and later ticks every minute. Each tick
                    // recomputes the time left from the clock instead of counting down.
                    var timer = Observable.Timer(TimeSpan.Zero, TimeSpan.FromMinutes(1));
                    // A single-assignment holder lets the tick callback dispose its own
                    // subscription, even though that callback is created before Subscribe returns
                    // the handle.
                    var subscription = new System.Reactive.Disposables.SingleAssignmentDisposable();
			
                    subscription.Disposable = timer.Subscribe(_ =>
                    {
                        var timeLeft = finish - DateTime.UtcNow;

                        if (timeLeft > TimeSpan.Zero)
                        {
                            observer.OnNext(timeLeft);
                        }
                        else
                        {
                            // Zero is emitted once before completion, so the display ends at 00:00
                            // instead of keeping the last positive value.
                            observer.OnNext(TimeSpan.Zero);
                            observer.OnCompleted();
                            subscription.Dispose();
                        }
                    });
				
                    return subscription;
                });
            }
        }
    }
}
