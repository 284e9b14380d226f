/*
 * Loading trait fixed at not busy: assignments are ignored and IsBusy only ever holds false.
 */
using System;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public class NeverLoading : ILoading
{
    public bool IsLoading { get => false; set { } }
    public IObservable<bool> IsBusy { get; } = new BehaviorSubject<bool>(false);
}
