/*
 * Holds a fixed set of text buttons, each paired with a style, and switches which of them are
 * visible. Show pushes true to every button it is given and false to all others. Calling it with
 * no arguments therefore hides them all.
 */
using System.Collections;
using System.Reactive.Subjects;
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class ButtonViewModelCollection : IEnumerable<ButtonViewModelCollection.Record>
{
    private readonly Record[] buttons;

    public ButtonViewModelCollection(params TextButtonViewModel[] buttons)
    {
        // This constructor gives every button the Primary style.
        this.buttons = buttons.Select(x => new Record(x, ButtonStyle.Primary)).ToArray();
    }
    
    public ButtonViewModelCollection(params (TextButtonViewModel Button, ButtonStyle Style)[] buttons)
    {
        this.buttons = buttons.Select(x => new Record(x.Button, x.Style)).ToArray();
    }

    public void Show(params IButtonViewModel[] toShow)
    {
        foreach (var button in buttons)
        {
            // Membership is checked with Contains, so a button is shown only if it equals one of
            // the arguments.
            if (toShow.Contains(button.Button))
            {
                button.Button.IsVisible.OnNext(true);
            }
            else
            {
                button.Button.IsVisible.OnNext(false);
            }
        }
    }
    
    public IEnumerator<Record> GetEnumerator()
    {
        // Enumerates a copy, so callers iterate a snapshot of the array.
        return buttons.ToList().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    
    public record Record(TextButtonViewModel Button, ButtonStyle Style);
}
