/*
 * Holds the text and text colour of a badge shown on a menu list item.
 */
using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.Menus;

public class Badge
{
    public string Text { get; set; }

    public string TextColor { get; set; }
}
