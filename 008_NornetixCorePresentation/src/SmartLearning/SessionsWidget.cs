/*
 * Backs a widget that shows today's session progress against a target. It also offers commands to
 * configure the daily goal, change learning goals or start a session. Update copies a SessionsInfo
 * snapshot into observable properties. The TargetTime and TimeSpent setters also raise
 * notifications for their formatted strings, so bound labels refresh together with them.
 */
#nullable enable

using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.Core.Presentation.SmartLearning.GeneticSessions;
using Microsoft.Toolkit.Mvvm.Input;
using System;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.SmartLearning;

public partial class SessionsWidget : ObservableObject
{
    private readonly string tenant;
    private readonly ILifecyle lifecycle;
    private readonly INavigationService navigation;
    private readonly IApiService api;

    public SessionsWidget(ILifecyle lifecycle, INavigationService navigation, IApiService api)
    {
        // The tenant id is captured once at construction and passed to every session start.
        this.tenant = Tenant.Current.Id;
        this.lifecycle = lifecycle;
        this.navigation = navigation;
        this.api = api;
    }

    public string LearningGoalsUpdateMessage { get; } = "To use Symera AI please change Learning Goals to a study plan or PASS curriculum.";
    private bool loading;
    public bool Loading
    {
        get => loading;
        internal set => SetAndRaiseIfChanged(ref loading, value, nameof(Loading));
    }

    private int percentComplete;
    public int PercentComplete
    {
        get => percentComplete;
        private set => SetAndRaiseIfChanged(ref percentComplete, value, nameof(PercentComplete));
    }

    private TimeSpan targetTime;
    public TimeSpan TargetTime
    {
        get => targetTime;
        private set
        {
            if (SetAndRaiseIfChanged(ref targetTime, value, nameof(TargetTime)))
            {
                OnPropertyChanged(nameof(TargetTimeFormatted));
            }
        }
    }

    private TimeSpan timeSpent;
    public TimeSpan TimeSpent
    {
        get => timeSpent;
        private set
        {
            if (SetAndRaiseIfChanged(ref timeSpent, value, nameof(TimeSpent)))
            {
                OnPropertyChanged(nameof(TimeSpentFormatted));
            }
        }
    }

    /// <summary>
    /// Minutes are rounded up, so 29.2 minutes shows as "30".
    /// </summary>
    public string TargetTimeFormatted => ((int)Math.Ceiling(TargetTime.TotalMinutes)).ToString();

    public string TimeSpentFormatted
    {
        get
        {
            // Minutes are not wrapped into hours, so 75.5 minutes shows as "75:30".
            var m = (int)Math.Floor(TimeSpent.TotalMinutes);
            var s = TimeSpent.Seconds;
            return $"{m:00}:{s:00}";
        }
    }

    private bool learningGoalsUpdateNeeded;
    public bool LearningGoalsUpdateNeeded
    {
        get => learningGoalsUpdateNeeded;
        set => SetAndRaiseIfChanged(ref learningGoalsUpdateNeeded, value, nameof(LearningGoalsUpdateNeeded));
    }

    internal void Update(SessionsInfo data)
    {
        LearningGoalsUpdateNeeded = data.NoStudyPlan;
        // A missing Statistics value counts as zero time.
        TargetTime = data.Statistics?.TargetTime ?? TimeSpan.Zero;
        TimeSpent = data.Statistics?.TimeSpent ?? TimeSpan.Zero;

        // Dividing one TimeSpan by another gives a double ratio. A zero target yields 0 rather
        // than a division by zero.
        var percent = TargetTime > TimeSpan.Zero ?
            100.0 * (TimeSpent / TargetTime) :
            0.0;

        // Any progress below 1% shows as 1: 0.2 of 30 minutes is 0.67%, which becomes 1. Overshoot
        // is capped: 45 of 30 minutes is 150%, shown as 100. Fractions are truncated by the int
        // cast.
        if (percent > 0 && percent < 1) percent = 1;
        PercentComplete = Math.Min((int)percent, 100);
    }

    [ICommand]
    private void Configure()
    {
        navigation.Present<ConfigureDailyGoalModal>(ConfigureDailyGoalModal.Parameters.ToUpdate());
    }

    [ICommand]
    private void ChangeGoals()
    {
        navigation.Push<LearningGoalsViewModel>();
    }

    [ICommand]
    private async Task StartSession()
    {
        // Starting a session is handed to SessionStart, with the lifecycle and the captured
        // tenant.
        await new SessionStart(api, navigation)
            .Run(lifecycle, new SessionStart.Params { Tenant = this.tenant });
    }
}
