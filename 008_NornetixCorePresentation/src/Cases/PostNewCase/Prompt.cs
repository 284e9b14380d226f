/*
 * Describes a two-button confirmation with OK and Cancel as default titles. Show hands the message
 * and titles to an alert presenter and maps the chosen title back to the action of the matching
 * button.
 */
using Nornetix.Core.Infrastructure.Helpers;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class Prompt
{
    public string Message { get; set; } = string.Empty;

    public Button Positive { get; set; } = new() { Title = "OK" };

    public Button Negative { get; set; } = new() { Title = "Cancel" };

    public void Show(IAlertPresenter presenter)
    {
        presenter.Confirm(Message,
                          result =>
                          {
                              // The result is matched by title text, so the two buttons need
                              // different titles. A result that matches neither title runs no
                              // action.
                              if(result.Equals(Positive.Title))
                                  Positive.Action();

                              if(result.Equals(Negative.Title))
                                  Negative.Action();
                          },
                          Positive.Title,
                          Negative.Title);
    }
}
