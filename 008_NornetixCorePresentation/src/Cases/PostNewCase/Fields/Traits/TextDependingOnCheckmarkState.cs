/*
 * Read-only text that follows a checkmark, switching between two strings on each CheckChanged
 * value, for as long as the given subscriptions stay undisposed.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public class TextDependingOnCheckmarkState : IText
{
    public TextDependingOnCheckmarkState(string whenChecked, string whenUnchecked, ICheckmark checkmark, CompositeDisposable subscriptions)
    {
        // Starts at whenChecked; a source that replays its state, such as MutableCheckmark with
        // its initial false, switches it to whenUnchecked at once.
        text = new BehaviorSubject<string>(whenChecked);

        checkmark.CheckChanged.Subscribe(isChecked =>
            text.OnNext(isChecked ? whenChecked : whenUnchecked)).InScopeOf(subscriptions);
    }

    public IObservable<string> TextChanged => text;

    public string Text
    {
        get => text.Value;
        set { }
    }

    private readonly BehaviorSubject<string> text = new(string.Empty);
}
