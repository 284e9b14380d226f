/*
 * Settable loading flag on a BehaviorSubject seeded by the constructor; IsBusy subscribers get the
 * current value at once, then every assignment, repeats included.
 */
using System;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public class MutableLoading : ILoading
{
    public MutableLoading(bool isCurrentlyBusy = false) =>
        isBusy = new BehaviorSubject<bool>(isCurrentlyBusy);

    public IObservable<bool> IsBusy => isBusy;

    public bool IsLoading
    {
        get => isBusy.Value;
        set => isBusy.OnNext(value);
    }

    private readonly BehaviorSubject<bool> isBusy;
}
