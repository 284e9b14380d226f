/*
 * Loads and presents one test run. Initialize chooses where the test comes from: the session's
 * active test, a test loaded or dry-run by its code, or no test at all. It stores a deferred Load
 * operation, which OnStart runs if nothing is loaded yet. Once a model arrives, SetTest shares it
 * with the countdown Timer and with every question view model created so far. QuestionAt builds
 * those view models lazily and caches them by index, and GetPayload and SetPayload save and
 * restore the page and per-question state. Submit, Restart and Delete act on the loaded Test and
 * put off navigation until the screen is active.
 */
namespace Nornetix.Core.Presentation.QBank.TestExecution
{
    using Data.QBank;
    using Infrastructure.Analytics;
    using Infrastructure.Exceptions;
    using Microsoft.Toolkit.Mvvm.Messaging;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using BusinessLogic.QBank;
    using Common;
    using Http;
    using Infrastructure.Helpers;
    using BusinessLogic;
    using SmartLearning;
    using Data.SmartLearning;
    using Infrastructure.Localization;
    using System.Threading;
    using Obsolete = BusinessLogic.QBank.Obsolete;
    using static BusinessLogic.App;

    public class TestRunViewModel : ViewModel, IHasInitializer<TestKey>, IHasInitializer, IHasTypedPayload, ITitleProvider
    {
        private readonly IQBankService service;
        private readonly INavigationService navigation;
        private readonly IMessenger messenger;
        private readonly IAlertPresenter alerts;
        private readonly IApiService api;
        private string tenant;
        private string testCode;
        /// <summary>
        /// Per-question payloads restored by SetPayload, keyed by question index. The field is null
        /// until SetPayload runs and is read only through GetQuestionState.
        /// </summary>
        private Dictionary<int, IPayload> questionsState;

        public TestTimer Timer { get; } = new TestTimer();
        /// <summary>
        /// Initialize treats a key with an empty test code as a request for the session's active
        /// test.
        /// </summary>
        public static TestKey GetActiveTestKey()
        {
            return TestKey.ForTestRun(string.Empty);
        }

        public static TestKey GetTestKey(string testCode)
        {
            return TestKey.ForTestRun(testCode);
        }

        public TestRunViewModel(
            IQBankService service,
            INavigationService navigation,
            IMessenger messenger,
            IAlertPresenter alerts,
            IApiService api)
        {
            this.service = service;
            this.navigation = navigation;
            this.messenger = messenger;
            this.alerts = alerts;
            this.api = api;
        }

        public void Initialize(object parameters)
        {
            Initialize((TestKey)parameters);
        }

        /// <summary>
        /// There are three cases: an empty code uses App.Session.ActiveTest, or calls NoTest if
        /// there is none; a key equal to the active test's key reuses that model; any other key
        /// loads the test by its code.
        /// </summary>
        public void Initialize(TestKey key)
        {
            if (string.IsNullOrEmpty(key.TestCode))
            {
                if (App.Session.ActiveTest != null)
                {
                    UseTestModel(App.Session.ActiveTest);
                }
                else
                {
                    NoTest();
                }
            }
            else if (App.Session.ActiveTest?.Key == key)
            {
                UseTestModel(App.Session.ActiveTest);
            }
            else
            {
                UseTestKey(key);
            }

            // -1 means no page has been chosen yet, and ResolveCurrentPage maps it to the initial
            // question, or to the page after the last question for completed tests.
            CurrentPage = -1;
        }

        internal void UseTestModel(Obsolete.TestModel test)
        {
            tenant = Tenant.Current.Id;
            testCode = test.TestCode;
            // Load is only built here, not run; OnStart runs it, and the IsLoaded check skips the
            // work if a test was already set.
            Load = new AsyncOperation(async ct =>
            {
                if (IsLoaded) return;
                await Use(test, ct);
            });
        }

        internal void UseTestKey(TestKey key)
        {
            tenant = Tenant.Current.Id;
            testCode = key.TestCode;
            Load = new AsyncOperation(async ct =>
            {
                if (IsLoaded) return;
                Obsolete.TestModel model;
                // Dry-run keys create a fresh practice model and start it before it is used; other
                // keys load the existing test by code.
                if (key.DryRun)
                {
                    model = await Obsolete.TestModel.DryRun(key.TestCode, new TestDryRunOptions
                    {
                        EventSessionId = key.EventSessionId
                    });
                    await model.Start();
                }
                else
                {
                    model = await Obsolete.TestModel.Load(key.TestCode);
                }
                await Use(model, ct);
            });
        }

        private async Task Use(Obsolete.TestModel model, CancellationToken ct)
        {
            // Only SmartLearning tests that are still open track study time, seeded with time
            // already spent from learning statistics. Otherwise Stopwatch stays as it was.
            if (model.Test.ExamType.GetValueOrDefault() == TestExamType.SmartLearning && !model.Test.IsCompleted)
            {
                LearningStats stats = await api.LearningSessions.GetStatistics(tenant, ct);
                Stopwatch = new StopWatch(stats.TimeSpent);
            }

            // SetTest assigns Test first, so IsLoaded (Test != null) already reads true when the
            // change is raised.
            SetTest(model);
            OnPropertyChanged(nameof(IsLoaded));
            OnPropertyChanged(nameof(Title));
        }

        /// <summary>
        /// Load completes at once without setting Test, so IsLoaded stays false, and the screen
        /// navigates back once it becomes active.
        /// </summary>
        private void NoTest()
        {
            Load = new AsyncOperation(ct => Task.FromResult(0));
            WhenBecomeActive(() => navigation.Back());
        }

        public IAsyncOperation Load { get; private set; }

        public bool IsLoaded => Test != null;

        public Obsolete.TestModel Test { get; private set; }

        /// <summary>
        /// Until a test is loaded, the title falls back to the raw test code.
        /// </summary>
        public string Title
        {
            get
            {
                if (Test == null)
                {
                    return testCode;
                }

                return TestNameHelper.GetTestName(Test);
            }
        }

        private StopWatch stopwatch;
        public StopWatch Stopwatch
        {
            get { return stopwatch; }
            private set { SetAndRaiseIfChanged(ref stopwatch, value); }
        }

        private readonly Dictionary<int, TestQuestionViewModel> questions = new Dictionary<int, TestQuestionViewModel>();

        private int currentPage;

        public int CurrentPage
        {
            get { return currentPage; }
            // LastSeenQuestionIndex changes only for real question indices, so -1 and the
            // past-the-end page (Questions.Count) leave it as it was.
            set
            {
                SetAndRaiseIfChanged(ref currentPage, value);
                if (Test != null && value >= 0 && value < Test.Questions.Count)
                {
                    Test.LastSeenQuestionIndex = value;
                }
            }
        }

        /// <summary>
        /// For a 10-question test: completed with CurrentPage -1 gives 10, the page after the last
        /// question; a running strict timed test with no time left gives 10 whatever CurrentPage
        /// is; otherwise -1 gives InitialQuestionIndex and any other page is kept.
        /// </summary>
        public int ResolveCurrentPage()
        {
            if (Test == null)
            {
                return -1;
            }

            if (Test.IsCompleted)
            {
                if (CurrentPage == -1)
                {
                    return Test.Questions.Count;
                }
                else
                {
                    return CurrentPage;
                }
            }

            if (Test.IsRunning && Test.HasTimeLimit && Test.StrictTimeout
                && Test.TimeLeft() <= TimeSpan.Zero)
            {
                return Test.Questions.Count;
            }

            if (CurrentPage == -1)
            {
                return Test.InitialQuestionIndex;
            }
            else
            {
                return CurrentPage;
            }
        }

        public TestQuestionViewModel QuestionAt(int index)
        {
            // The view model is cached even when Test is still null; SetTest later initializes
            // every cached entry. Timer and Stopwatch are copied at creation, and this class does
            // not push a later Stopwatch change to view models that already exist.
            if (!questions.TryGetValue(index, out TestQuestionViewModel vm))
            {
                vm = ViewModelFactory.Instance.Create<TestQuestionViewModel>();
                vm.Timer = Timer;
                vm.Stopwatch = Stopwatch;

                questions[index] = vm;

                if (Test != null)
                {
                    vm.Initialize(Test, Test.Questions[index], GetQuestionState(index));
                }
            }

            return vm;
        }

        /// <summary>
        /// Requires a loaded Test.
        /// </summary>
        public async Task SynchronizeStateWithService()
        {
            await Test.SynchronizeStateWithService();
        }

        /// <summary>
        /// Only personal tests may be restarted or deleted.
        /// </summary>
        public bool IsTestmodificationEnabled()
        {
            return Test.Test.Kind == TestKind.Personal;
        }

        /// <summary>
        /// Holds the in-flight submit task, so calls made while it runs return at once; finally
        /// clears it whatever the outcome.
        /// </summary>
        Task submit;
        public async Task Submit()
        {
            if (Test.IsCompleted)
            {
                return;
            }

            if (submit != null && !submit.IsCompleted)
            {
                return;
            }

            submit = Test.Submit();
            try
            {
                await submit;
            }
            catch (WellKnownServiceException ex) when (ex.TestIsAlreadyTaken())
            {
                WhenBecomeActive(async () =>
                {
                    string redirect = Localizer.Localize("Test_Confirm_Redirect_To_Review_ReviewBtn");
                    string response = await alerts.ConfirmAsync(
                        Localizer.Localize("Test_Confirm_Redirect_To_Review"),
                        new[] { redirect });
                    if (redirect.Equals(response))
                    {
                        App.Session.ActiveTest = null;

                        navigation.Put<TestRunViewModel>(TestKey.ForTestRun(Test.TestCode));
                    }
                }, runOnce: true);

                return;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
                return;
            }
            finally
            {
                submit = null;
            }

            // Only a successful submit gets here: the stopwatch is dropped, question view models
            // are destroyed and the cache is emptied, so later QuestionAt calls build fresh ones;
            // saved state is discarded and a TestSubmitMessage carrying the code is sent.
            Stopwatch = null;

            foreach (KeyValuePair<int, TestQuestionViewModel> entry in questions)
            {
                entry.Value.Destroy();
            }

            questions.Clear();
            questionsState?.Clear();

            messenger.Send(new TestSubmitMessage
            {
                TestCode = Test.TestCode
            });
        }

        /// <summary>
        /// Deletes earlier results, starts a new Testing model for the same code and puts its run
        /// screen once active. For non-personal tests nothing happens, and failures go to
        /// ExceptionHandler.
        /// </summary>
        public async Task Restart()
        {
            try
            {
                if (IsTestmodificationEnabled())
                {
                    string testCode = Test.TestCode;
                    await service.DeleteTestResults(testCode);

                    Obsolete.TestModel model = await Obsolete.TestModel.Testing(testCode);
                    await model.Start();

                    WhenBecomeActive(() =>
                    {
                        navigation.Put<TestRunViewModel>(model.Key);
                    });
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// For personal tests, deletes the test for the current user and goes back once the screen
        /// is active; errors go to ExceptionHandler.
        /// </summary>
        public async Task Delete()
        {
            try
            {
                if (IsTestmodificationEnabled())
                {
                    string testCode = Test.TestCode;
                    string userId = App.Session.GetCurrentUser(true).Id;
                    await service.DeleteTest(userId, testCode);

                    WhenBecomeActive(() =>
                    {
                        navigation.Back();
                    });
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        protected override void OnStart()
        {
            // Runs Load only while no test is set, and ExecuteIfNotRunning keeps a second load
            // from starting while one is in progress.
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
            }
        }

        private void SetTest(Obsolete.TestModel test)
        {
            Test = test;
            Timer.SetTest(test);
            // Re-initializes question view models that were created before the test arrived,
            // passing any restored state for their index.
            foreach (KeyValuePair<int, TestQuestionViewModel> entry in questions)
            {
                int key = entry.Key;
                entry.Value.Initialize(test, test.Questions[key], GetQuestionState(key));
            }
            OnPropertyChanged(nameof(Title));
            OnPropertyChanged(nameof(Test));
        }

        /// <summary>
        /// Returns null when no state was restored or none exists for this index.
        /// </summary>
        private IPayload GetQuestionState(int index)
        {
            IPayload state = null;
            questionsState?.TryGetValue(index, out state);
            return state;
        }

        /// <summary>
        /// Only question view models already created appear in the payload. Before the test loads,
        /// the restored state is carried forward instead of asking view models that were never
        /// initialized.
        /// </summary>
        public IPayload GetPayload()
        {
            return new Payload
            {
                CurrentPage = CurrentPage,
                Questions = questions.ToDictionary(
                    e => e.Key,
                    e => Test != null ? e.Value.GetPayload() : GetQuestionState(e.Key))
            };
        }

        public void SetPayload(IPayload payload)
        {
            // The cast expects the Payload type built by GetPayload, and any other type throws
            // InvalidCastException. Setting CurrentPage also updates LastSeenQuestionIndex when a
            // test is loaded.
            var p = (Payload)payload;
            questionsState = p.Questions;
            CurrentPage = p.CurrentPage;
        }

        protected override void OnDestroy()
        {
            // Destroys each cached question view model when the screen goes away.
            foreach (KeyValuePair<int, TestQuestionViewModel> entry in questions)
            {
                entry.Value.Destroy();
            }
        }

        private class Payload : IPayload
        {
            public int CurrentPage { get; set; }
            public Dictionary<int, IPayload> Questions { get; set; }
        }

        /// <summary>
        /// Sent by Submit once a submission succeeds.
        /// </summary>
        public class TestSubmitMessage
        {
            public string TestCode { get; init; }
        }
    }
}
