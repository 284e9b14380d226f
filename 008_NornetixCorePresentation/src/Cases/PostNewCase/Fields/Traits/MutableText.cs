/*
 * Settable text on a BehaviorSubject that starts empty; TextChanged subscribers get the current
 * text at once, then every assignment, repeats included.
 */
using System;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public class MutableText : IText
{
    public IObservable<string> TextChanged => text;

    public string Text
    {
        get => text.Value;
        set => text.OnNext(value);
    }

    private readonly BehaviorSubject<string> text = new(string.Empty);
}
