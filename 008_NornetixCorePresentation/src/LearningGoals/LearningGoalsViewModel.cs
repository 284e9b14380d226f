/*
 * Drives the learning-goals setup flow: it fetches content settings, builds child step view models
 * and walks the user through the steps the settings list, exposing the current step as an
 * observable. Load runs once. It creates the four children, configures those whose steps are
 * enabled, orders the steps as the settings list them and moves to a starting step. While started,
 * the view model listens for NeedToChangeCurrentFocusMessage and changes the study plan through
 * the service. On success it reloads the settings and resumes at the Rigor step. OnStart and
 * OnStop tie messenger registration to the screen's lifetime.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsService.Interface;
using Nornetix.Core.Data.LearningGoals;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Nornetix.Core.BusinessLogic.LearningGoals.Enums;

namespace Nornetix.Core.Presentation.LearningGoals
{
    public class LearningGoalsViewModel : ViewModel, IScreen, ITitleProvider, ITrackable, IListOfStepsViewModel<IStepItemViewModel>
    {
        readonly ILearningGoalsService learningGoalsService;
        readonly INavigationService navigation;
        readonly IMessenger messenger;  

        bool _isLoaded;
        bool _isBusy;

        IEnumerable<IStepItemViewModel> steps;
        /// <summary>
        /// Created by StartWithFirstStep, so Current is null until Load reaches that point. As a
        /// BehaviorSubject it replays the latest step to each new subscriber.
        /// </summary>
        BehaviorSubject<IStepItemViewModel> current;
        IStepItemViewModel currentStep;

        public IAsyncOperation Load { get; private set; }

        LearningGoalsContentSettings ContentSettings { get; set; }
        public bool IsLoaded
        {
            get => _isLoaded;
            set => SetAndRaiseIfChanged(ref _isLoaded, value);
        }
        public bool IsBusy
        {
            get => _isBusy;
            set => SetAndRaiseIfChanged(ref _isBusy, value);
        }
        public LearningGoalsCurrentFocusViewModel LearningGoalsCurrentFocus { get; private set; }
        public LearningGoalsRigorViewModel LearningGoalsRigor { get; private set; }
        public LearningGoalsOrderViewModel LearningGoalsOrder { get; private set; }
        public LearningGoalsReinforcementViewModel LearningGoalsReinforcement { get; private set; }
        public ILearningGoalsService LearningGoalsService => learningGoalsService;
        public INavigationService Navigation => navigation;
        public string Title { get; } = Localizer.Localize("LearningGoals");

        public LearningGoalsViewModel(ILearningGoalsService learningGoalsService, INavigationService navigation, IMessenger messenger) 
        {
            this.learningGoalsService = learningGoalsService;
            this.navigation = navigation;
            this.messenger = messenger;

            // Once loading has succeeded, further executions skip the fetch. An exception before
            // the end leaves IsLoaded false.
            Load = new AsyncOperation(async (ct) =>
            {
                if (IsLoaded)
                    return;

                ContentSettings = await this.learningGoalsService.GetContentSettingsAsync(ct);
                
                // Rigor, Order and Reinforcement are created with this view model as a parameter,
                // while CurrentFocus is created without one; each is forced enabled for
                // navigation.
                LearningGoalsRigor = ViewModelFactory.Instance.Create<LearningGoalsRigorViewModel>(this);
                LearningGoalsRigor.ForceEnabledForNavigation.OnNext(true);

                LearningGoalsOrder = ViewModelFactory.Instance.Create<LearningGoalsOrderViewModel>(this);
                LearningGoalsOrder.ForceEnabledForNavigation.OnNext(true);

                LearningGoalsReinforcement = ViewModelFactory.Instance.Create<LearningGoalsReinforcementViewModel>(this);
                LearningGoalsReinforcement.ForceEnabledForNavigation.OnNext(true);

                LearningGoalsCurrentFocus = ViewModelFactory.Instance.Create<LearningGoalsCurrentFocusViewModel>();
                LearningGoalsCurrentFocus.ForceEnabledForNavigation.OnNext(true);

                // The children must exist before these calls: SetSteps configures them, and
                // StartWithFirstStep needs the steps list that SetSteps builds.
                SetCurrentFocus();
                SetSteps();
                StartWithFirstStep();

                IsLoaded = true;
            });
        }

        private void SetReinforcement()
        {
            LearningGoalsReinforcement.Set(ContentSettings.Reinforcement);
        }
        private void SetOrder()
        {
            LearningGoalsOrder.Set(ContentSettings.Customization);
        }
        private void StartWithFirstStep()
        {            
            // steps.First() throws InvalidOperationException when the settings contain no known
            // step.
            current = new BehaviorSubject<IStepItemViewModel>(steps.First());

            // Next then picks the step after currentStep through GetNextOrFirst; on the first load
            // currentStep is still null at this point.
            Next();
        }
        /// <summary>
        /// Falls back to the first step if no step has the Rigor subtitle. The step is pushed
        /// through the existing subject, so current subscribers observe it, and becomes currentStep.
        /// </summary>
        private void StartWithRigorStep()
        {
            currentStep = steps.FirstOrDefault(x => x.Description.Subtitle == LearningGoalsHelper.RigorTitle) ?? steps.First();
            current.OnNext(currentStep);
        }
        private void SetSteps()
        {
            // Only children whose step is enabled receive their part of the settings; the others
            // keep whatever they already held.
            if (ContentSettings.Steps.Contains((short)LearningGoalsContentSettingsStep.LearningScope))
            {
                SetRigor();
            }

            if (ContentSettings.Steps.Contains((short)LearningGoalsContentSettingsStep.SortingList))
            {
                SetOrder();
            }

            if (ContentSettings.Steps.Contains((short)LearningGoalsContentSettingsStep.Reinforcement))
            {
                SetReinforcement();
            }

            // Steps follow the order of ContentSettings.Steps. For example, the codes
            // [Reinforcement, CurrentFocus] put Reinforcement first.
            steps = CreateSteps(ContentSettings.Steps);
            steps.Select(x => x.Description).TryToReindex();
        }

        /// <summary>
        /// Advances from currentStep and pushes the result to Current subscribers. Requires Load to
        /// have created the subject.
        /// </summary>
        public void Next()
        {
            currentStep = Steps.GetNextOrFirst(currentStep);
            current.OnNext(currentStep);
        }
        private void SetCurrentFocus()
        {
            LearningGoalsCurrentFocus.CurrentFocus = ContentSettings.CurrentFocus;
            LearningGoalsCurrentFocus.StudyPlans = ContentSettings.StudyPlans;
        }

        private void SetRigor()
        {
            LearningGoalsRigor.Set(ContentSettings.LearningScope);
        }
        /// <summary>
        /// Re-fetches the settings and rebuilds the steps, then resumes at the Rigor step when it
        /// exists, else the first one. Only CurrentFocus is reassigned here; StudyPlans keeps the value
        /// from the first load.
        /// </summary>
        async Task ResetLearningGoals()
        {
            // Uses CancellationToken.None, so this reset is not tied to any cancellation token.
            ContentSettings = await learningGoalsService.GetContentSettingsAsync(CancellationToken.None);

            LearningGoalsCurrentFocus.CurrentFocus = ContentSettings.CurrentFocus;
            SetSteps();

            StartWithRigorStep();
        }
        /// <summary>
        /// Unknown codes are skipped, and a repeated code adds the same child view model twice.
        /// </summary>
        private IEnumerable<IStepItemViewModel> CreateSteps(List<short> steps)
        {
            var list = new List<IStepItemViewModel>();
            int index = 0;
            foreach(var step in steps)
            {
                index++;

                switch (step)
                {
                    case (short)LearningGoalsContentSettingsStep.CurrentFocus:
                        list.Add(LearningGoalsCurrentFocus);
                        break;
                    case (short)LearningGoalsContentSettingsStep.LearningScope:
                        list.Add(LearningGoalsRigor);
                        break;
                    case (short)LearningGoalsContentSettingsStep.SortingList:
                        list.Add(LearningGoalsOrder);
                        break;
                    case (short)LearningGoalsContentSettingsStep.Reinforcement:
                        list.Add(LearningGoalsReinforcement);
                        break;
                }
            }
            return list;
        }

        #region Screen

        public Nornetix.Core.Infrastructure.Analytics.Screen GetScreenInfo()
        {
            return new Nornetix.Core.Infrastructure.Analytics.Screen
            {
                Name = Localizer.Localize("LearningGoals"),
            };
        }
        #endregion

        #region Steps
        public IEnumerable<IStepItemViewModel> Steps => steps;
        public IObservable<IStepItemViewModel> Current => current;
        /// <summary>
        /// Lets the view jump to any step; the step is not checked against Steps.
        /// </summary>
        public void Set(IStepItemViewModel step)
        {
            currentStep = step;
            current.OnNext(step);
        }

        #endregion

        protected override void OnStart()
        {
            // Load runs only if the data is not loaded and the operation is not already running.
            // The messenger handler is registered in either case.
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
            }

            messenger.Register<NeedToChangeCurrentFocusMessage>(this, async message =>
            {
                // IsLoaded drops to false while the study plan changes, and finally restores both
                // flags whether the change succeeds or throws.
                IsBusy = true;
                IsLoaded = false;

                try
                {
                    // Changes requested through this message always use the Other reason.
                    await ChangeCurrentFocusAsync(
                        changeStudyPlanToId: message.NewStaudyPlanId, 
                        changingReasonId: (short)LearningGoalsChangingReasons.Other);
                }
                catch(Exception ex)
                {
                    ExceptionHandler.Handle(ex, true);
                }
                finally
                {
                    IsBusy = false;
                    IsLoaded = true;
                }
            });
        }

        public async Task ChangeCurrentFocusAsync(int changeStudyPlanToId, int changingReasonId)
        {
            var result = await learningGoalsService.ChangeStudyPlanAsync(changeStudyPlanToId, changingReasonId, CancellationToken.None);
            // A false result from the service leaves the settings and steps unchanged.
            if (result)
            {
                await ResetLearningGoals();
            }
        }

        protected override void OnStop()
        {
            // Drops every messenger registration for this instance, including the handler added in
            // OnStart.
            messenger.Unregister(this);
        }
    }
}
