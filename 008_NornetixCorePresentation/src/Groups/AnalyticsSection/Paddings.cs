/*
 * Holds insets for four edges, with shortcuts that set several edges in one assignment.
 */
namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public class Paddings
{
    public int Top { get; set; }

    public int Right { get; set; }

    public int Left { get; set; }

    public int Bottom { get; set; }

    /// <summary>
    /// All, Horizontal and Vertical can only be written; for example, Horizontal = 8 sets Left and
    /// Right to 8 and leaves Top and Bottom as they were.
    /// </summary>
    public int All
    {
        set
        {
            this.Top = this.Bottom = this.Left = this.Right = value;
        }
    }

    public int Horizontal
    {
        set
        {
            this.Left = this.Right = value;
        }
    }

    public int Vertical
    {
        set
        {
            this.Top = this.Bottom = value;
        }
    }
}
