/*
 * A button whose title, visibility and enabled state are fixed when it is built. Its operation
 * wraps a synchronous action.
 */
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using JetBrains.Annotations;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class StaticButtonViewModel : ITextButtonViewModel
{
    public StaticButtonViewModel(string title,
                                 Action action)
    {
        // The async lambda runs the action synchronously and ignores its argument.
        Operation = new AsyncOperation(async _ => action());

        Title = new BehaviorSubject<string>(title);
    }

    public IAsyncOperation Operation { get; }

    public IObservable<string> Title      { get; }
    /// <summary>
    /// Both subjects are exposed only as observables, so outside code cannot change them and the
    /// button stays visible and enabled.
    /// </summary>
    public IObservable<bool>   IsVisible  { get; } = new BehaviorSubject<bool>(true);
    public IObservable<bool>   IsEnabled  { get; } = new BehaviorSubject<bool>(true);
}
