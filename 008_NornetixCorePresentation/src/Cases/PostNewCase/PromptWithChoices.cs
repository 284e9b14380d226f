/*
 * A confirmation with any number of buttons. Show passes all button titles to the alert presenter
 * and runs the action of the first button whose title equals the returned result.
 */
using Nornetix.Core.Infrastructure.Helpers;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class PromptWithChoices
{
    private readonly Button[] buttons;

    private readonly string message;

    public PromptWithChoices(string       message,
                             params Button[] buttons)
    {
        this.message = message;
        this.buttons = buttons;
    }

    public string Message => message;

    public Button[] Buttons => buttons;

    public void Show(IAlertPresenter presenter)
    {
        // First throws InvalidOperationException if no title matches the result. If two buttons
        // share a title, only the earlier one ever runs.
        presenter.Confirm(message,
                          result => buttons.First(x => x.Title.Equals(result)).Action(),
                          buttons.Select(x => x.Title)
                                 .ToArray());
    }
}
