/*
 * Settable checkmark backed by a BehaviorSubject that starts at false; new subscribers get the
 * current state immediately, then each later assignment.
 */
using System;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public class MutableCheckmark : ICheckmark
{
    public IObservable<bool> CheckChanged => @checked;
    public bool Checked { get => @checked.Value; set => @checked.OnNext(value); }

    private readonly BehaviorSubject<bool> @checked = new(false);
}
