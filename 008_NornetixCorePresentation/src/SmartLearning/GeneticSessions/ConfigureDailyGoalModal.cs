/*
 * Drives a modal where the user picks a daily study time from a fixed list of minute values and
 * saves it as the tenant's learning-session configuration. Initialize sets edit mode before start,
 * and OnStart runs Load, which in edit mode fetches the stored configuration and preselects its
 * minutes. A missing configuration switches the modal back to first-time mode, which changes the
 * Message text. Saving posts the chosen minutes, broadcasts a ConfigurationUpdatedMessage with the
 * server's result, and closes the modal once the view is active again; errors go to
 * ExceptionHandler instead.
 */
using System.Text;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.BusinessLogic;
using Microsoft.Toolkit.Mvvm.Input;
using Microsoft.Toolkit.Mvvm.Messaging;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.SmartLearning.GeneticSessions;

public class ConfigureDailyGoalModal : ViewModel, IHasInitializer<ConfigureDailyGoalModal.Parameters>, IModalViewModel, ITrackable
{
    private readonly IApiService api;
    private readonly IMessenger messenger;

    private string tenant;
    private bool edit;
    private bool busy;

    /// <summary>
    /// Options run from 5 to 180 minutes; the first item, 5, is what GetTimePerDayValue falls back
    /// to when no option matches.
    /// </summary>
    public SelectFieldViewModel<TimePerDayValue> TimePerDay { get; } = new()
    {
        DataSource = new DataSource<TimePerDayValue>(
            default,
            new[] { 5, 10, 15, 20, 30, 45, 60, 75, 90, 105, 120, 135, 150, 165, 180 }
                .Select(minutes => new TimePerDayValue(minutes))
                .ToArray())
    };

    public ConfigureDailyGoalModal(IApiService api, IMessenger messenger)
    {
        // The tenant id is read once here and reused for every load and save of this instance.
        tenant = Nornetix.Core.BusinessLogic.Tenant.Current.Id;
        this.api = api;
        this.messenger = messenger;

        Load = new AsyncOperation(async ct =>
        {
            // Prevents a second fetch when the operation runs again after a load has completed.
            if (Loaded)
                return;

            Configuration? config = null;
            // In first-time mode no request is made and config stays null, so the picker gets the
            // fallback option.
            if (edit)
            {
                try
                {
                    config = await api.LearningSessions.GetConfiguration(tenant, ct);
                }
                catch (NotFoundException)
                {
                    // No stored configuration means there is nothing to edit, so the modal treats
                    // itself as first-time setup.
                    edit = false;
                }
            }

            // A null config gives 0 minutes, which matches no option and so selects the 5 min
            // item.
            TimePerDay.Set(GetTimePerDayValue(config?.MinutesPerDay ?? 0));
            Loaded = true;
            OnPropertyChanged(nameof(Loaded));
            // Message is raised as well because edit may have flipped to false during the fetch.
            OnPropertyChanged(nameof(Message));
        });

        CancelCommand = new RelayCommand(() => ModalHandle?.Close());
        SaveCommand = new AsyncRelayCommand(ExecuteSave, CanExecuteSave);
    }

    public Nornetix.Core.Presentation.Settings.IModalHandle? ModalHandle { get; set; }

    public string Title => "Edit your daily goal";

    public IAsyncOperation Load { get; }

    public bool Loaded { get; private set; }

    public bool Busy
    {
        get => busy;
        private set => SetAndRaiseIfChanged(ref busy, value);
    }

    public string Message => GetMessage(edit);

    public IAsyncRelayCommand SaveCommand { get; }
    public IRelayCommand CancelCommand { get; }

    public void Initialize(Parameters parameters)
    {
        // Must run before OnStart, since Load reads edit to decide whether to fetch.
        edit = parameters.Edit;
    }

    public void Initialize(object parameters)
    {
        // The cast throws InvalidCastException for any non-null argument that is not a Parameters.
        Initialize((Parameters)parameters);
    }

    protected override void OnStart()
    {
        if (!Loaded)
        {
            Load.ExecuteIfNotRunning(false);
        }
    }

    private TimePerDayValue GetTimePerDayValue(int minutes)
    {
        var items = TimePerDay.DataSource.Items;
        // FindIndex returns -1 when no item has these minutes, and Math.Max turns that into 0; for
        // example, 25 minutes selects the 5 min option.
        var index = Math.Max(0, Array.FindIndex(items, i => i.Minutes == minutes));
        return items[index];
    }

    private async Task ExecuteSave()
    {
        // The selection is read before Busy is set, so the request uses the value chosen at the
        // moment of the tap.
        var timePerDay = TimePerDay.CurrentValue.Minutes;

        Busy = true;

        try
        {
            // CancellationToken.None keeps the save from being cancelled with the view's own
            // operations.
            var configuration = await api.LearningSessions.UpdateConfiguration(tenant,
                new ConfigurationUpdateRequest { MinutesPerDay = timePerDay }, CancellationToken.None);

            // Notify listeners about updated configuration
            messenger.Send(new ConfigurationUpdatedMessage(configuration));

            // Closing waits until the view model is active, so a save that finishes while the view
            // is in the background still closes the modal when the view returns.
            WhenBecomeActive(() => ModalHandle?.Close(), runOnce: true);
        }
        catch (Exception ex)
        {
            // Errors are reported the same deferred way, so the alert appears only on an active
            // view.
            WhenBecomeActive(() => ExceptionHandler.Handle(ex, true), runOnce: true);
        }
        finally
        {
            // Busy resets after both success and failure.
            Busy = false;
        }
    }

    /// <summary>
    /// Every listed option passes this check, and so does a default value with 0 minutes.
    /// </summary>
    private bool CanExecuteSave() => TimePerDay.CurrentValue.Minutes >= 0;

    /// <summary>
    /// First-time mode adds an introductory paragraph; edit mode shows only the shared
    /// encouragement text.
    /// </summary>
    private static string GetMessage(bool edit)
    {
        if (!edit)
        {
            return
                "This is going to be a first Symera AI session after you set your learning goals. Thank you for using Symera!\n\n" +
                "We encourage you to set a goal on your learning schedule. This way we can track your progress and help you to get well with the study plan curriculum in time.\n\n" +
                "Learners who set a goal are more likely to complete the course. You can always change it.";
        }

        return
            "We encourage you to set a goal on your learning schedule. This way we can track your progress and help you to get well with the study plan curriculum in time.\n\n" +
            "Learners who set a goal are more likely to complete the course. You can always change it.";
    }

    public Screen GetScreenInfo() =>
        new(AnalyticsResources.SymeraConfigureWeeklyGoal);

    /// <summary>
    /// Title is computed once from Minutes when the value is built, and ToLocalizedString returns
    /// it unchanged.
    /// </summary>
    public readonly record struct TimePerDayValue(int Minutes) : ILocalizable
    {
        public string Title { get; } = GetTitle(Minutes);

        public string ToLocalizedString() => Title;

        /// <summary>
        /// Splits the total into hours and remainder: 75 gives "1 hr 15 min", 120 gives "2 hr", 45
        /// gives "45 min", and 0 gives an empty string.
        /// </summary>
        private static string GetTitle(int totalMinutes)
        {
            var hours = totalMinutes / 60;
            var minutes = totalMinutes % 60;

            var builder = new StringBuilder();

            if (hours > 0)
            {
                builder.AppendFormat("{0} hr", hours);
            }

            if (minutes > 0)
            {
                // The space is added only when an hours part was already written.
                if (builder.Length > 0)
                {
                    builder.Append(' ');
                }

                builder.AppendFormat("{0} min", minutes);
            }

            return builder.ToString();
        }
    }

    /// <summary>
    /// ToConfigure opens the modal for first-time setup, and ToUpdate opens it to edit an existing
    /// goal.
    /// </summary>
    public class Parameters
    {
        public bool Edit { get; set; }

        public static Parameters ToConfigure() => new Parameters { Edit = false };
        public static Parameters ToUpdate() => new Parameters { Edit = true };
    }
}
