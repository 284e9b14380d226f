/*
 * Read-only text that follows an enability trait, showing whenEnabled or whenDisabled for each
 * EnabledChanged value while the given subscriptions stay undisposed.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public class TextDependingOnEnableState : IText
{
    public TextDependingOnEnableState(string whenEnabled, string whenDisabled, IEnability enability, CompositeDisposable subscriptions)
    {
        // Overrides the field's empty seed, so Text reads whenEnabled until EnabledChanged first
        // emits.
        text = new BehaviorSubject<string>(whenEnabled);

        enability.EnabledChanged.Subscribe(isEnabled =>
            text.OnNext(isEnabled ? whenEnabled : whenDisabled)).InScopeOf(subscriptions);
    }

    public IObservable<string> TextChanged => text;

    public string Text
    {
        get => text.Value;
        set { }
    }

    private readonly BehaviorSubject<string> text = new(string.Empty);
}
