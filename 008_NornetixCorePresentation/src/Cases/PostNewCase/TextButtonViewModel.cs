/*
 * A mutable text button. The title is kept in a subject that its interface exposes as an
 * observable, visibility and enabled state are public subjects, and the operation does nothing by
 * default.
 */
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class TextButtonViewModel : ITextButtonViewModel
{
    private readonly IObservable<bool> isEnabled = new BehaviorSubject<bool>(true);

    private readonly BehaviorSubject<string> title = new(string.Empty);

    public TextButtonViewModel()
    { }

    public TextButtonViewModel(string title,
                               Action action)
    {
        // The value goes through the Title setter, so it is published on the title subject.
        Title = title;

        Operation = new AsyncOperation(async _ => action());
    }

    public string Title
    {
        get => title.Value;
        set => title.OnNext(value);
    }

    /// <summary>
    /// The default operation finishes at once, so a button made with the parameterless constructor
    /// does nothing when run.
    /// </summary>
    public IAsyncOperation Operation { get; init; } = new AsyncOperation(_ => Task.CompletedTask);

    public BehaviorSubject<bool> IsVisible { get; } = new(true);
    public BehaviorSubject<bool> IsEnabled { get; } = new(true);

    /// <summary>
    /// Explicit implementations hand the interface only observable views of these subjects, while
    /// callers that know the concrete type can push values directly.
    /// </summary>
    IObservable<bool> IVisible.IsVisible => IsVisible;

    IObservable<bool> IButtonViewModel.IsEnabled => IsEnabled;

    /// <summary>
    /// The interface sees the backing subject, so every assignment to the Title property reaches
    /// its subscribers.
    /// </summary>
    IObservable<string> ITextButtonViewModel.Title => title;

    public void SetEnabled(bool value)
    {
        IsEnabled.OnNext(value);
    }
}
