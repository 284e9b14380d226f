/*
 * Backs the plan-selection step: it holds the current study plan focus and an optional new one,
 * and its Save and continue button runs Next, which sends a NeedToChangeCurrentFocusMessage with a
 * plan id chosen from PassPeakSource. The change-start-date command presents another screen with
 * the current start date. From startup the view model listens for
 * StudyPlanStartDateHasBeenChangedMessage, shifts the focus dates and raises a flag, and it
 * unregisters when destroyed. CurrentFocus must be set before the command runs or that message
 * arrives, since both read it.
 */
using System.Windows.Input;
using Nornetix.Core.BusinessLogic.PassPeak.Enums;
using Nornetix.Core.Data.LearningGoals;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Nornetix.Core.Infrastructure.Localization;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.LearningGoals;

public class LearningGoalsCurrentFocusViewModel : ReactiveViewModel, IStepItemViewModel
{
    private readonly IMessenger messenger;
    private readonly INavigationService navigation;
    private readonly BehaviorSubject<bool> isCompleted = new(false);
    private CurrentFocusInfo currentFocus;
    private CurrentFocusInfo newFocus;
    public Dictionary<int, List<StudyPlanGroupBrief>> StudyPlans;
    private bool studyPlanStartDateHasBeenChanged;
    public ISubject<bool> IsCompleted => isCompleted;

    public ICommand ChangeStartDate { get; set; }

    public IStepDescription Description { get; } = new LearningGoalsStepDescription(LearningGoalsHelper.CurrentFocusTitle);
    public IAsyncOperation Next { get; }
    public PassPeakSourceEnum PassPeakSource { get; set; }

    public CurrentFocusInfo CurrentFocus
    {
        get => currentFocus;
        internal set => SetAndRaiseIfChanged(ref currentFocus, value);
    }

    public CurrentFocusInfo NewFocus
    {
        get => newFocus;
        set => SetAndRaiseIfChanged(ref newFocus, value);
    }

    /// <summary>
    /// Replaces NewFocus with the given type and id; ProcessNext prefers it over CurrentFocus for a
    /// personal study plan.
    /// </summary>
    public void ChangeCurrentFocus(int newType, int newId)
    {
        newFocus = new CurrentFocusInfo
        {
            Type = newType,
            Id = newId
        };
    }

    public TextButtonViewModel SaveAndContinueButton { get; }
    public ISubject<bool> ForceEnabledForNavigation { get; } = new BehaviorSubject<bool>(false);

    public LearningGoalsCurrentFocusViewModel(INavigationService navigation, IMessenger messenger)
    {
        this.messenger = messenger;
        this.navigation = navigation;
        StudyPlanStartDateHasBeenChanged = false;

        Next = new AsyncOperation(ProcessNext);

        SaveAndContinueButton = new TextButtonViewModel
        {
            Title = Localizer.Localize("SaveAndContinue"),
            Operation = Next
        };
        ChangeStartDate = new RelayCommand(ExecuteChangeStartDate);
    }

    private void ExecuteChangeStartDate()
    {
        // The chosen date comes back as a message, handled in OnStartup, not as a return value.
        navigation.Present<ChangeStudyPlanStartDateViewModel>(CurrentFocus.StartDate);
    }

    private Task ProcessNext(CancellationToken ct)
    {
        // Only UsersPersonalStudyPlan sends a real plan id, NewFocus's if set, else
        // CurrentFocus's; Recheck sends -2, FirstRecheck -1 and every other source 0.
        var studyPlanId = PassPeakSource switch
        {
            PassPeakSourceEnum.UsersPersonalStudyPlan => NewFocus != null ? NewFocus.Id : CurrentFocus.Id,
            PassPeakSourceEnum.Recheck => -2,
            PassPeakSourceEnum.FirstRecheck => -1,
            _ => 0
        };

        messenger.Send(new NeedToChangeCurrentFocusMessage
        {
            NewStaudyPlanId = studyPlanId
        });

        return Task.CompletedTask;
    }

    protected override void OnStartup()
    {
        base.OnStartup();
        // Registered once and kept while the page is stopped beneath the change screen (its own
        // screen), which answers with this message while the page is stopped.
        messenger.Register<StudyPlanStartDateHasBeenChangedMessage>(this, message =>
        {
            // The span is taken before StartDate changes so the plan keeps its length: a plan
            // spanning 28 days still ends 28 days after the new start. If EndDate is null, Value
            // throws.
            var delta = (currentFocus.EndDate - currentFocus.StartDate)!.Value.TotalDays;

            currentFocus.StartDate = message.NewStartDate;
            currentFocus.EndDate = currentFocus.StartDate.AddDays(delta);

            // Set through the property so bound views are notified of the change.
            StudyPlanStartDateHasBeenChanged = true;
        });
    }
    
    public bool StudyPlanStartDateHasBeenChanged
    {
        get => studyPlanStartDateHasBeenChanged;
        set => SetAndRaiseIfChanged(ref studyPlanStartDateHasBeenChanged, value);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops every messenger registration for this instance, including the OnStartup handler,
        // so no later message reaches a destroyed view model.
        messenger.Unregister(this);
    }
}
