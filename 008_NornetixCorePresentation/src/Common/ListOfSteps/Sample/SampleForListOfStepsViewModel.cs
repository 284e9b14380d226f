/*
 * Sample view model for a list-of-steps UI with three fixed steps. The current step is held in a
 * BehaviorSubject that starts at Step1 and replays the latest step to each new subscriber. The
 * constructor force-enables and loads Step2 and marks Step3 completed.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Common.ListOfSteps.Sample;

public class SampleForListOfStepsViewModel : ViewModel, IListOfStepsViewModel<PredefinedStepItemViewModel>
{
    public PredefinedStepItemViewModel Step1 { get; } = new PredefinedStepItemViewModel()
    {
        Description = new StepDescription
        {
            Title = "Step 1",
            Subtitle = "Subtitle 1"
        },
        Index = 1
    };

    public PredefinedStepItemViewModel Step2 { get; } = new PredefinedStepItemViewModel()
    {
        Description = new StepDescription
        {
            Title = "Step 2",
            Subtitle = "Subtitle 2"
        },
        Index = 2
    };

    public PredefinedStepItemViewModel Step3 { get; } = new PredefinedStepItemViewModel()
    {
        Description = new StepDescription
        {
            Title = "Step 3",
            Subtitle = "Subtitle 3"
        },
        Index = 3
    };

    private readonly BehaviorSubject<PredefinedStepItemViewModel> current;

    public SampleForListOfStepsViewModel()
    {
        this.current = new BehaviorSubject<PredefinedStepItemViewModel>(Step1);

        Step2.ForceEnabledForNavigation.OnNext(true);
        Step2.Load();

        Step3.IsCompleted.OnNext(true);
    }

    public IEnumerable<PredefinedStepItemViewModel> Steps
    {
        // Yields the same three instances three times in order, nine entries in all, so a consumer
        // sees repeated references to the same step objects.
        get
        {
            yield return Step1;
            yield return Step2;
            yield return Step3;

            yield return Step1;
            yield return Step2;
            yield return Step3;

            yield return Step1;
            yield return Step2;
            yield return Step3;
        }
    }

    public IObservable<PredefinedStepItemViewModel> Current => current;


    /// <summary>
    /// Every call, whatever the step, also marks Step1 completed after publishing the new current
    /// step.
    /// </summary>
    public void Set(PredefinedStepItemViewModel step)
    {
        this.current.OnNext(step);
        Step1.IsCompleted.OnNext(true);
    }
}
