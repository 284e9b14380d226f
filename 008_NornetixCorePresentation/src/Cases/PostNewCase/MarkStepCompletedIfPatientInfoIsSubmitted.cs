/*
 * Pushes true into the completion subject whenever the case's patient info reaches the Saved
 * state, and false for every other state it emits.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class MarkStepCompletedIfPatientInfoIsSubmitted : Rule
{
    public MarkStepCompletedIfPatientInfoIsSubmitted(IPostingCase postingCase, ISubject<bool> isCompleted)
    {
        postingCase.PatientInfo.State.Subscribe(state =>
        {
            isCompleted.OnNext(state == EntityState.Saved);
            
        }).InScopeOf(Subscriptions);
    }
}
