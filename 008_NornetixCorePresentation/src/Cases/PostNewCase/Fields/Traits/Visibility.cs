using System;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

/// <summary>
/// Provides functionality to check if the object is visible (what ever that means within the context of the
/// implementing object).
/// </summary>
public class Visibility : IVisibility
{
    /// <summary>
    /// Emits the current value first to every new subscriber.
    /// </summary>
    public IObservable<bool> VisibilityChanged => visibility;
    public bool IsVisible { get => visibility.Value; set => visibility.OnNext(value); }

    /// <summary>
    /// Starts visible; every assignment emits, even when the value is unchanged.
    /// </summary>
    private readonly BehaviorSubject<bool> visibility = new(true);
}
