/*
 * Wraps a text button and passes on only its title, while reporting the button as permanently
 * hidden and disabled with a no-op operation.
 */
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class DisabledInvisibleButtonViewModel: ITextButtonViewModel
{
    private readonly ITextButtonViewModel button;
    
    /// <summary>
    /// Both subjects start false and receive no other value here, so subscribers see false once.
    /// </summary>
    public IObservable<bool> IsVisible { get; } = new BehaviorSubject<bool>(false);
    public IObservable<bool> IsEnabled { get; } = new BehaviorSubject<bool>(false);

    public DisabledInvisibleButtonViewModel(ITextButtonViewModel button)
    {
        this.button = button;
    }
    
    public IAsyncOperation Operation { get; } = new AsyncOperation(_ => Task.CompletedTask);

    public IObservable<string> Title => button.Title;
}
