/*
 * Text trait holding a fixed title: the setter discards assignments, and TextChanged is a Subject
 * this class never pushes to, so subscribers receive no values.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using System;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;

public class ImmutableTitle : IText
{
    public IObservable<string> TextChanged { get; } = new Subject<string>();

    public ImmutableTitle(string title)
    {
        this.title = title;
    }

    public string Text
    {
        get => title;
        set
        {
        }
    }

    private readonly string title;
}
