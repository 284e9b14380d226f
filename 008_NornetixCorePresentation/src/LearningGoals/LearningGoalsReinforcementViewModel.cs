/*
 * Backs the reinforcement step of the learning goals flow. It holds a ReinforcementInfo that bound
 * views edit, saves it through ILearningGoalsService and then moves the parent
 * LearningGoalsViewModel to its next step. It can also replace the info with the service's reset
 * values, or restart the card or question schedule from a chosen start date. Initialize must run
 * with the parent before Next is used, and each service call sets IsBusy around itself. The four
 * interval dictionaries are built once in the constructor and map a stored key to the label shown
 * in an interval section.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Data.LearningGoals;
using Nornetix.Core.BusinessLogic.LearningGoals.LearningGoalsService.Interface;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.ListOfSteps;

namespace Nornetix.Core.Presentation.LearningGoals;

public class LearningGoalsReinforcementViewModel : ReactiveViewModel, IStepItemViewModel,
    IHasInitializer<LearningGoalsViewModel>, IHasInitializer
{
    /// <summary>
    /// Starts false and, as a BehaviorSubject, replays its latest value to each new subscriber of
    /// IsCompleted.
    /// </summary>
    private readonly BehaviorSubject<bool> isCompleted = new BehaviorSubject<bool>(false);
    private ReinforcementInfo reinforcement;
    private bool isBusy;
    /// <summary>
    /// Set by Initialize; ProcessNext calls its Next after a save, so it must be set before the
    /// Next operation runs.
    /// </summary>
    private LearningGoalsViewModel parent;

    private readonly ILearningGoalsService learningGoalsService;
    private readonly INavigationService navigation;

    public LearningGoalsReinforcementViewModel(ILearningGoalsService learningGoalsService, INavigationService navigation)
    {
        this.learningGoalsService = learningGoalsService;
        this.navigation = navigation;

        // Next and SaveAndContinueButton share one AsyncOperation, so the button runs the same
        // save-then-advance path as ProcessNext.
        Next = new AsyncOperation(ProcessNext);

        SaveAndContinueButton = new TextButtonViewModel
            {Title = Localizer.Localize("SaveAndContinue"), Operation = Next};

        ResetReinforcement = new AsyncOperation(ExecuteResetReinforcement);

        ResetToDefaultButton = new TextButtonViewModel
            {Title = Localizer.Localize("ResetToDefaultSettings"), Operation = ResetReinforcement};

        // The properties are getter-only and filled once here, so each instance keeps the same
        // keys and labels for its lifetime.
        NewCardMastery20Intervals = GetCardMastery20Intervals();
        NewCardMastery40Intervals = GetCardMastery40Intervals();
        NewCardMastery60Intervals = GetCardMastery60Intervals();
        NewCardMastery80Intervals = GetCardMastery80Intervals();

        // These plain commands start fire-and-forget restarts: unlike the AsyncOperations, they
        // return before the service call finishes.
        RestartStartDayCards = new RelayCommand(ExecuteRestartStartDayCards);
        RestartStartDayQuesions = new RelayCommand(ExecuteRestartStartDayQuesions);
    }

    public Dictionary<string, string> NewCardMastery20Intervals { get; }

    public Dictionary<string, string> NewCardMastery40Intervals { get; }

    public Dictionary<string, string> NewCardMastery60Intervals { get; }

    public Dictionary<string, string> NewCardMastery80Intervals { get; }


    public IStepDescription Description { get; } =
        new LearningGoalsStepDescription(LearningGoalsHelper.ReinforcementTitle);

    public ISubject<bool> ForceEnabledForNavigation { get; } = new BehaviorSubject<bool>(false);

    public ReinforcementInfo Reinforcement
    {
        get => reinforcement;
        // Set and ExecuteResetReinforcement both go through this setter, so bound views are
        // notified of a replacement.
        set => this.SetAndRaiseIfChanged(ref reinforcement, value);
    }

    public ICommand RestartStartDayCards { get; set; }

    public ICommand RestartStartDayQuesions { get; set; }

    public IAsyncOperation Next { get; }

    public IAsyncOperation ResetReinforcement { get; }

    public ISubject<bool> IsCompleted => isCompleted;

    public bool IsBusy
    {
        get => isBusy;
        set => this.SetAndRaiseIfChanged(ref isBusy, value);
    }

    public TextButtonViewModel SaveAndContinueButton { get; }
    public TextButtonViewModel ResetToDefaultButton { get; }

    public void Initialize(LearningGoalsViewModel parent)
    {
        this.parent = parent;
    }

    public void Initialize(object parameters)
    {
        // Direct cast: an argument of another type throws InvalidCastException, while null passes
        // and leaves parent null.
        Initialize((LearningGoalsViewModel)parameters);
    }

    /// <summary>
    /// If UpdateReinforcementAsync throws, the finally still clears IsBusy but the exception skips
    /// parent.Next(), so the step advances only after a successful save.
    /// </summary>
    private async Task ProcessNext(CancellationToken ct)
    {
        IsBusy = true;

        try
        {
            await UpdateReinforcementAsync(ct);
        }
        finally
        {
            IsBusy = false;
        }

        parent.Next();
    }

    public void Set(ReinforcementInfo data)
    {
        Reinforcement = data;
    }

    private void ExecuteRestartStartDayQuesions()
    {
        IsBusy = true;

        // Passing false selects the question schedule, and the start date is read from
        // Reinforcement at click time, so Reinforcement must already be set. The task is observed
        // on the UI scheduler, so IsBusy is cleared on the UI thread on success or failure.
        // Failures go to ExceptionHandler instead of escaping the command.
        RestartSymeraAsync(false, Reinforcement.ActivationDateQuestions)
            .ToObservable()
            .ObserveOn(Schedulers.UI)
            .Subscribe(_ =>
                {
                    IsBusy = false;
                },
                e =>
                {
                    IsBusy = false;
                    ExceptionHandler.Handle(e, false);
                });
    }

    private void ExecuteRestartStartDayCards()
    {
        IsBusy = true;

        // Same flow as the question restart, but with true and the cards activation date.
        RestartSymeraAsync(true, Reinforcement.ActivationDateCards)
            .ToObservable()
            .ObserveOn(Schedulers.UI)
            .Subscribe(_ =>
                {
                    IsBusy = false;
                },
                e =>
                {
                    IsBusy = false;
                    ExceptionHandler.Handle(e, false);
                });
    }

    private async Task RestartSymeraAsync(bool isFlashcardSymera, DateTime startFrom)
    {
        // Passes CancellationToken.None, so a restart cannot be cancelled from here.
        await learningGoalsService.RestartSymeraAsync(isFlashcardSymera, startFrom, CancellationToken.None);
    }

    private async Task ExecuteResetReinforcement(CancellationToken ct)
    {
        IsBusy = true;

        try
        {
            // The service returns the reset values, which replace Reinforcement through Set; on
            // failure the old values stay and IsBusy is still cleared.
            var updatedReinforcement = await learningGoalsService.ResetReinforcementAsync(ct);
            Set(updatedReinforcement);
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async Task UpdateReinforcementAsync(CancellationToken ct)
    {
        // Sends the current Reinforcement object with whatever edits the bindings made to it.
        await learningGoalsService.UpdateReinforcementAsync(Reinforcement, ct);
    }

    /// <summary>
    /// Gets the Cards interval to show in a interval section
    /// </summary>
    /// <returns>A dictionary of NewCardMasteryFactorInterval and strings to display</returns>
    private Dictionary<string, string> GetCardMastery20Intervals()
    {
        // Starts from a copy of the three same-day entries keyed "-20", "-15" and "-10", so the
        // static source is not changed. It then adds odd days 1 through 29: 15 day entries, 18 in
        // all.
        var nmKnownIntervals = new Dictionary<string, string>(queuePlacements);
        for (var i = 1; i < 30; i+=2)
        {
            nmKnownIntervals.Add(i.ToString(), PluralWithoutZero(i, "day"));
        }
        return nmKnownIntervals;
    }

    /// <summary>
    /// Gets the Cards interval to show in a interval section
    /// </summary>
    /// <returns>A dictionary of NewCardMasteryFactorInterval and strings to display</returns>
    private Dictionary<string, string> GetCardMastery40Intervals()
    {
        // Same start as the 20 set, but the odd days run 1 through 59: 30 day entries, 33 in all.
        var nmKnownIntervals = new Dictionary<string, string>(queuePlacements);
        for (var i = 1; i < 60; i = i+2)
        {
            nmKnownIntervals.Add(i.ToString(), PluralWithoutZero(i, "day"));
        }
        return nmKnownIntervals;
    }

    /// <summary>
    /// Gets the Cards interval to show in a interval section
    /// </summary>
    /// <returns>A dictionary of NewCardMasteryFactorInterval and strings to display</returns>
    private Dictionary<string, string> GetCardMastery60Intervals()
    {
        // No same-day entries here; odd days 1 through 119 give 60 entries.
        var nmKnownIntervals = new Dictionary<string, string>();
        for (var i = 1; i < 120; i += 2)
        {
            nmKnownIntervals.Add(i.ToString(), PluralWithoutZero(i, "day"));
        }
        return nmKnownIntervals;
    }

    /// <summary>
    /// Gets the Cards interval to show in a interval section
    /// </summary>
    /// <returns>A dictionary of NewCardMasteryFactorInterval and strings to display</returns>
    private Dictionary<string, string> GetCardMastery80Intervals()
    {
        // Three bands with widening steps: odd days 1 to 9 (5 entries), every 5 days from 15 to
        // 175 (33), and every 10 days from 180 to 360 (19), for 57 in all. The bands do not
        // overlap, which matters because Add throws on a duplicate key.
        var nmKnownIntervals = new Dictionary<string, string>();
        for (var i = 1; i < 10; i += 2)
        {
            nmKnownIntervals.Add(i.ToString(), PluralWithoutZero(i, "day"));
        }
        for (var i = 15; i < 180; i += 5)
        {
            nmKnownIntervals.Add(i.ToString(), PluralWithoutZero(i, "day"));
        }
        for (var i = 180; i < 366; i += 10)
        {
            nmKnownIntervals.Add(i.ToString(), PluralWithoutZero(i, "day"));
        }

        return nmKnownIntervals;
    }

    private string PluralWithoutZero(int count, string label)
    {
        // Positive counts get a label: 1 gives "1 day" and 15 gives "15 days". Zero or a negative
        // count returns an empty string.
        if (count > 0)
        {
            return count <= 1 && count != 0
                ? $"{count} {label}"
                : $"{count} {label}s";
        }

        return string.Empty;
    }

    /// <summary>
    /// Static and shared by all instances; the builders copy it rather than add to it. Its keys are
    /// the QueuePlacement values as strings and are negative, so they cannot collide with the
    /// positive day keys.
    /// </summary>
    private static readonly Dictionary<string, string> queuePlacements = new()
    {
        { ((int)QueuePlacement.BeginningOfQueue).ToString(), "Same day - First" },
        { ((int)QueuePlacement.InsideQueue).ToString(), "Same day - Interspersed" },
        { ((int)QueuePlacement.EndOfQueue).ToString(), "Same day - Last" },
    };

    /// <summary>
    /// Used only for its integer values, which become the keys in queuePlacements.
    /// </summary>
    private enum QueuePlacement
    {
        BeginningOfQueue = -20,
        InsideQueue = -15, // This must match what the symera algorithm expects 
        EndOfQueue = -10 // This must match what the symera algorithm expects
    }
}
