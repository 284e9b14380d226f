/*
 * A menu entry with a title, an optional badge and a callback that receives the item itself when
 * ExecuteAction runs.
 */
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Menus;

public class ListItem
{
    private readonly Action<ListItem> action;

    public ListItem(string title, Action<ListItem> action)
    {
        Title = title;
        this.action = action;
    }

    /// <summary>
    /// Wraps a callback that takes no argument. A null action becomes a no-op instead of failing.
    /// </summary>
    public ListItem(string title, Action action) : this(title, _ => action?.Invoke())
    {
    }

    public string Title { get; }

    public Badge Badge { get; set; }

    public void ExecuteAction()
    {
        action?.Invoke(this);
    }
}
