/*
 * Starts a test from a code the user enters or is given. The constructor wraps Run and DryRun in
 * TestAction objects that the view triggers, and Initialize sets the code, whether it can be
 * edited, the dry-run options and which actions are visible. Run resolves the code to a navigation
 * target, while DryRun builds and starts a practice model. Both keep Busy set while they work, and
 * they put off navigation or error handling until the screen is active, running it once.
 */
namespace Nornetix.Core.Presentation.QBank.TestExecution
{
    using Data.QBank;
    using Infrastructure.Analytics;
    using Infrastructure.Resources;
    using Microsoft.Toolkit.Mvvm.Input;
    using System;
    using System.Reactive.Linq;
    using System.Reactive.Threading.Tasks;
    using System.Threading.Tasks;
    using BusinessLogic.QBank;
    using BusinessLogic;
    using Common;
    using Infrastructure.Localization;
    using Obsolete = BusinessLogic.QBank.Obsolete;
    using static BusinessLogic.App;
    using ITrackable = Presentation.Analytics.ITrackable;

    public class TestStartupViewModel : ViewModel, IHasInitializer<TestStartupViewModel.Params>, IHasInitializer, IScreen, ITrackable, ITitleProvider
    {
        private readonly INavigationService navigation;
        private string testCode;
        private TestDryRunOptions dryRunOptions;
        private bool busy;

        public TestStartupViewModel(INavigationService navigation)
        {
            this.navigation = navigation;

            StartAction = new TestAction(Run);
            PracticeAction = new TestAction(DryRun);
        }

        public string Title => Localizer.Localize("Start_Test");

        public string TestCode
        {
            get { return testCode; }
            set { SetAndRaiseIfChanged(ref testCode, value); }
        }

        public bool TestCodeEnabled { get; private set; }

        public bool Busy
        {
            get { return busy; }
            private set { SetAndRaiseIfChanged(ref busy, value); }
        }

        public TestAction StartAction { get; private set; }
        public TestAction PracticeAction { get; private set; }

        public void Initialize(Params parameters)
        {
            TestCode = parameters.TestCode;
            // A fixed code cannot be edited; TestCodeEnabled is set only here and raises no change
            // notification.
            TestCodeEnabled = !parameters.Fixed;
            dryRunOptions = parameters.DryRunOptions;
            StartAction.Visible = parameters.AllowRun;
            PracticeAction.Visible = parameters.AllowDryRun;
        }

        public void Initialize(object parameters)
        {
            Initialize((Params)parameters);
        }

        public Screen GetScreenInfo()
        {
            return new Screen
            {
                Name = Analytics.QBankEnterTestCodeScreen,
            };
        }

        [System.Obsolete("Will be deleted after Android UI adopts new model")]
        public Task StartTest() => Run();

        /// <summary>
        /// Bridges the observable pipeline back to a Task. The TaskCompletionSource completes in
        /// Finally, so the returned task ends after either success or error and does not fault.
        /// That keeps TestAction.Running true for the whole resolution, and ObserveOn puts Busy and
        /// WhenBecomeActive on the UI scheduler.
        /// </summary>
        private Task Run()
        {
            Busy = true;

            var completition = new TaskCompletionSource<object>();
            TestRunOrView.ResolveRun(TestCode)
                .ToObservable()
                .ObserveOn(Schedulers.UI)
                .Finally(() =>
                {
                    Busy = false;
                    completition.SetResult(null);
                })
                .Subscribe(
                    item =>
                    {
                        // Navigation and errors wait until the screen is active and run once.
                        WhenBecomeActive(() => navigation.Put(item), runOnce: true);
                    },
                    error =>
                    {
                        WhenBecomeActive(() => ExceptionHandler.Handle(error), runOnce: true);
                    });
            return completition.Task;
        }

        /// <summary>
        /// Errors are handled once the screen is active, and navigation is skipped. On success the
        /// model is made active and the run screen is put with the model's key.
        /// </summary>
        private async Task DryRun()
        {
            Obsolete.TestModel model;
            Busy = true;

            try
            {
                // Uses the testCode field, the same value that backs TestCode.
                model = await Obsolete.TestModel.DryRun(testCode, dryRunOptions);
                await model.Start();
            }
            catch (Exception ex)
            {
                WhenBecomeActive(() => ExceptionHandler.Handle(ex), runOnce: true);
                return;
            }
            finally
            {
                Busy = false;
            }

            WhenBecomeActive(() =>
            {
                model.MakeActive();
                navigation.Put<TestRunViewModel>(model.Key);
            }, runOnce: true);
        }

        public class Params
        {
            public string TestCode { get; set; }
            public bool Fixed { get; set; }
            /// <summary>
            /// By default only the start action is shown, because AllowRun is true and AllowDryRun
            /// is false.
            /// </summary>
            public bool AllowRun { get; set; } = true;
            public bool AllowDryRun { get; set; }
            public TestDryRunOptions DryRunOptions { get; set; }
        }

        /// <summary>
        /// Wraps a task-returning callback for the view. Execute is async void, so callers cannot
        /// await it, and Running is the only signal that work is still going on.
        /// </summary>
        public class TestAction : ObservableObject
        {
            private readonly Func<Task> callback;

            private bool running;

            public bool Visible { get; internal set; } = true;

            public TestAction(Func<Task> callback)
            {
                this.callback = callback;
            }

            public bool Running
            {
                get { return running; }
                private set { SetAndRaiseIfChanged(ref running, value); }
            }

            public async void Execute()
            {
                Running = true;
                try
                {
                    await callback?.Invoke();
                }
                finally
                {
                    // Running is reset even when the callback throws.
                    Running = false;
                }
            }
        }
    }
}
