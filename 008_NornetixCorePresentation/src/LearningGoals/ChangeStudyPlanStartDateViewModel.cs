/*
 * Backs a modal screen where the user picks a new study-plan start date and saves it. Initialize
 * seeds the date field with the current start date. The SaveChanges command then calls the
 * learning goals service. On success it sends a StudyPlanStartDateHasBeenChangedMessage with the
 * chosen date and closes the modal. IsBusy stays true for the whole save and is cleared on the UI
 * scheduler whether the save succeeds or fails.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsService.Interface;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.LearningGoals;

public class ChangeStudyPlanStartDateViewModel : ReactiveViewModel, IScreen, ITrackable, IHasInitializer<DateTime>, IModalViewModel
{
        public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }
        /// <summary>
        /// Does nothing when no ModalHandle has been assigned.
        /// </summary>
        public void CloseModel()
        {
            ModalHandle?.Close();
        }

        private readonly ILearningGoalsService learningGoalsService;
        private readonly INavigationService navigation;
        private readonly IMessenger messenger;

        private bool isBusy;

        public bool IsBusy
        {
            get => isBusy;
            set => SetAndRaiseIfChanged(ref isBusy, value);
        }

        public ICommand SaveChanges { get; }
        public ICommand Close { get; }

        public FieldViewModel<DateTime? > StartDate
        {
            get;
            set;
        } = new FieldViewModel<DateTime? >();

        private DateTime startDate;

        public ChangeStudyPlanStartDateViewModel(ILearningGoalsService learningGoalsService, INavigationService navigation, 
            IMessenger messenger)
        {
            this.learningGoalsService = learningGoalsService;
            this.navigation = navigation;
            this.messenger = messenger;

            SaveChanges = new RelayCommand(ExecuteSaveChanges);
            Close = new RelayCommand(CloseModel);
        }

        /// <summary>
        /// The task is turned into an observable and moved to the UI scheduler, so IsBusy, the
        /// message and CloseModel all run there. Finally runs after either completion or error.
        /// Errors go to ExceptionHandler and leave the modal open.
        /// </summary>
        private void ExecuteSaveChanges()
        {
            IsBusy = true;

            SaveChangesAsync()
                .ToObservable()
                .ObserveOn(App.Schedulers.UI)
                .Finally(() =>
                {
                    IsBusy = false;
                })
                .Subscribe(_ =>
                {
                    // The message and close happen only after the save succeeded.
                    messenger.Send(new StudyPlanStartDateHasBeenChangedMessage()
                    {
                        NewStartDate = StartDate.CurrentValue.Value
                    });
                    CloseModel();
                }, e => ExceptionHandler.Handle(e));
        }

        /// <summary>
        /// If no date is chosen, CurrentValue.Value throws inside this async method. The returned
        /// task then faults, so the error path in ExecuteSaveChanges handles it instead of the
        /// command throwing.
        /// </summary>
        private async Task SaveChangesAsync()
        {
            await learningGoalsService.ChangeStudyPlanStartDate(StartDate.CurrentValue.Value, CancellationToken.None);
        }

        public Screen GetScreenInfo() =>
            new Screen {Name = Infrastructure.Resources.Analytics.EditStartDate};


        public void Initialize(DateTime parameters)
        {
            startDate = parameters;
            StartDate.Init(startDate);
        }

        /// <summary>
        /// Untyped entry point; the argument must be a boxed DateTime, otherwise the cast throws.
        /// </summary>
        public void Initialize(object parameters)
        {
            Initialize((DateTime)parameters);
        }
}
