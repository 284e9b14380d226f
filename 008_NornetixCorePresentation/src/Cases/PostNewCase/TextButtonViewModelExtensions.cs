/*
 * Adds ways to adapt a text button. DisablePermanently wraps the button, and
 * TextButtonWithPromptViewModel asks for confirmation through the alert presenter before it runs
 * the operation of the wrapped button.
 */
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public static class TextButtonViewModelExtensions
{
    /// <summary>
    /// The button passed in is wrapped, not changed.
    /// </summary>
    public static ITextButtonViewModel DisablePermanently(this ITextButtonViewModel button)
    {
        return new DisabledInvisibleButtonViewModel(button);
    }
}

/// <summary>
/// Keeps the title, visibility and enabled state of the wrapped button, but replaces its operation
/// with one that shows a prompt.
/// </summary>
public class TextButtonWithPromptViewModel : ITextButtonViewModel
{
    private readonly ITextButtonViewModel button;

    private readonly IAlertPresenter alertPresenter = ObjectFactory.Instance
                                                                   .Get<IAlertPresenter>();

    public TextButtonWithPromptViewModel(ITextButtonViewModel button,
                                         Prompt               prompt)
    {
        this.button = button;

        // This overwrites any action already on the Positive button of the prompt, so the prompt
        // object is bound to this button from now on.
        prompt.Positive.Action = () => button.Operation.Run();

        // The operation finishes as soon as the prompt is shown. It does not wait for the user's
        // choice or for the operation of the wrapped button.
        Operation = new AsyncOperation(_ =>
                                       {
                                           prompt.Show(alertPresenter);

                                           return Task.CompletedTask;
                                       });
    }

    public IAsyncOperation Operation { get; set; }

    public IObservable<bool> IsVisible => button.IsVisible;
    public IObservable<bool> IsEnabled => button.IsEnabled;

    public IObservable<string> Title => button.Title;
}
