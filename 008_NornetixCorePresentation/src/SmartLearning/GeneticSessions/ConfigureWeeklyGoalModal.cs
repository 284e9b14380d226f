/*
 * Modal that lets the learner choose how many days a week to study and saves the choice through
 * the learning-sessions API. Initialize sets whether an existing goal is being edited. On start,
 * Load runs once and, when editing, fetches the saved configuration to preselect the matching
 * option. An option index maps to days per week as index + 2, and SaveCommand is enabled only
 * while an option is selected. Saving sends the update and then either closes the modal or hands
 * the error to ExceptionHandler.
 */
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Microsoft.Toolkit.Mvvm.Input;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.SmartLearning.GeneticSessions
{
    public class ConfigureWeeklyGoalModal : ViewModel, IHasInitializer<ConfigureWeeklyGoalModal.Parameters>, IModalViewModel, ITrackable
    {
        /// <summary>
        /// Index i stands for i + 2 days, so this list must stay in ascending order from 2 to 7 to
        /// match GetOptionIndex and GetDaysPerWeek.
        /// </summary>
        public string[] Options { get; } =
        {
            "Study 2 days a week",
            "Study 3 days a week",
            "Study 4 days a week",
            "Study 5 days a week",
            "Study 6 days a week (Recommended)",
            "Study 7 days a week"
        };

        private readonly IApiService api;
        /// <summary>
        /// Tenant id captured once at construction and used for both reading and saving.
        /// </summary>
        private string tenant;
        private bool edit;
        private bool busy;
        /// <summary>
        /// -1 means no selection, which keeps SaveCommand disabled.
        /// </summary>
        private int selectedOptionIndex = -1;

        public ConfigureWeeklyGoalModal(IApiService api)
        {
            tenant = Tenant.Current.Id;
            this.api = api;
            Load = new AsyncOperation(async ct =>
            {
                if (Loaded)
                {
                    return;
                }

                // Initialize must have run before Load for edit to take effect.
                if (edit)
                {
                    var config = (Configuration)null;

                    try
                    {
                        config = await api.LearningSessions.GetConfiguration(tenant, ct);
                    }
                    catch (NotFoundException)
                    {
                        edit = false;
                    }

                    SelectedOptionIndex = GetOptionIndex(config?.DaysPerWeek ?? 0);
                }

                Loaded = true;

                // The Loaded setter raises no notification, and Message depends on edit, which may
                // have just flipped, so both are raised by hand.
                OnPropertyChanged(nameof(Loaded));
                OnPropertyChanged(nameof(Message));
            });
            CancelCommand = new RelayCommand(() => ModalHandle?.Close());
            SaveCommand = new AsyncRelayCommand(ExecuteSave, CanExecuteSave);
        }

        public Nornetix.Core.Presentation.Settings.IModalHandle ModalHandle { get; set; }

        public string Title => "Edit your weekly goal";

        public IAsyncOperation Load { get; }

        public bool Loaded { get; private set; }

        public bool Busy
        {
            get => busy;
            private set => SetAndRaiseIfChanged(ref busy, value);
        }

        public string Message => GetMessage(edit);

        public int SelectedOptionIndex
        {
            get => selectedOptionIndex;
            set
            {
                // Only a real change re-evaluates whether Save can run.
                if (SetAndRaiseIfChanged(ref selectedOptionIndex, value))
                {
                    SaveCommand.NotifyCanExecuteChanged();
                }
            }
        }

        public IAsyncRelayCommand SaveCommand { get; }

        public IRelayCommand CancelCommand { get; }

        public void Initialize(Parameters parameters)
        {
            edit = parameters.Edit;
        }

        public void Initialize(object parameters) => Initialize((Parameters)parameters);

        protected override void OnStart()
        {
            if (!Loaded)
            {
                Load.ExecuteIfNotRunning(false);
            }
        }

        private int GetOptionIndex(int daysPerWeek)
        {
            // For example, 5 days gives index 3, while 0 or 8 gives -1.
            return daysPerWeek >= 2 && daysPerWeek <= 7 ? daysPerWeek - 2 : -1;
        }

        private int GetDaysPerWeek(int optionIndex)
        {
            // For example, index 4 gives 6 days, while -1 gives 0.
            return optionIndex >= 0 && optionIndex <= 5 ? optionIndex + 2 : 0;
        }

        private async Task ExecuteSave()
        {
            int daysPerWeek = GetDaysPerWeek(SelectedOptionIndex);

            Busy = true;

            try
            {
                // CancellationToken.None means that once the save starts, no cancellation can stop
                // it.
                await api.LearningSessions
                    .UpdateConfiguration(tenant, new ConfigurationUpdateRequest { DaysPerWeek = daysPerWeek }, CancellationToken.None);

                // Both closing and error reporting are passed to WhenBecomeActive instead of
                // running directly.
                WhenBecomeActive(
                    () => ModalHandle?.Close(),
                    true
                );
            }
            catch (System.Exception ex)
            {
                WhenBecomeActive(
                    () => ExceptionHandler.Handle(ex, true),
                    true
                );
            }
            finally
            {
                // Busy is cleared after success and failure alike.
                Busy = false;
            }
        }

        private bool CanExecuteSave()
        {
            return SelectedOptionIndex >= 0;
        }

        private static string GetMessage(bool edit)
        {
            // The first-time text (edit false) adds an introductory paragraph before the shared
            // encouragement.
            return edit
                ? "We encourage you to set a goal on your learning schedule. This way we can track your progress and help you to get well with the study plan curriculum in time.\n\nLearners who set a goal are more likely to complete the course. You can always change it."
                : "This is going to be a first Symera AI session after you set your learning goals. Thank you for using Symera!\n\nWe encourage you to set a goal on your learning schedule. This way we can track your progress and help you to get well with the study plan curriculum in time.\n\nLearners who set a goal are more likely to complete the course. You can always change it.";
        }

        public Screen GetScreenInfo()
        {
            return new Screen(AnalyticsResources.SymeraConfigureWeeklyGoal);
        }

        /// <summary>
        /// ToConfigure opens the first-time flow without fetching anything, while ToUpdate makes
        /// Load read the saved goal first.
        /// </summary>
        public class Parameters
        {
            public bool Edit { get; set; }

            public static Parameters ToConfigure()
            {
                return new Parameters { Edit = false };
            }

            public static Parameters ToUpdate()
            {
                return new Parameters { Edit = true };
            }
        }
    }
}
