/*
 * Read-only visibility driven by a given observable or a fixed condition; the bool constructor
 * wraps the condition in a BehaviorSubject so subscribers get it immediately, and assignments to
 * IsVisible are ignored.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public class VisibleIf : IVisibility
{
    public VisibleIf(IObservable<bool> visible)
    {
        this.visible = visible;
    }

    public VisibleIf(bool condition)
    {
        this.visible = new BehaviorSubject<bool>(condition);
    }

    public IObservable<bool> VisibilityChanged => visible;
    public bool IsVisible { get => visible.GetOrDefault(false); set { } }

    private readonly IObservable<bool> visible;
}
