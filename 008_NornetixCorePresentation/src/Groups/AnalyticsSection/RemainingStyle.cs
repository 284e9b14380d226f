/*
 * Provides style presets for a circular progress display and for a remaining-time display, each
 * built from label styles. Every preset here is a getter that builds a new record on each access.
 * Callers can therefore modify the result without affecting anyone else.
 */
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public record ProgressStyle
{
    public LabelStyle NA { get; set; }
    
    public CircularProgressStyle Diagram { get; set; }
    public static ProgressStyle GreenSmall =>
        new()
        {
            Diagram = CircularProgressStyle.GreenSmall,
            NA = new LabelStyle
            {
                FontSize = FontSize.M,
                TextColor = ColorGuide.Black,
                Weight = Weight.Bold
            }
        };
    public static ProgressStyle Green
    {
        get
        {
            // A `with` copy of GreenSmall keeps its NA label settings and swaps only the diagram
            // for CircularProgressStyle.Green.
            var result = ProgressStyle.GreenSmall with
            {
                Diagram = CircularProgressStyle.Green,
            };
            return result;
        }
    }
}

public record RemainingStyle
{
    public LabelStyle Title { get; set; }
    public LabelStyle Time { get; set; }
    public static RemainingStyle Default =>
        new()
        {
            Title = new LabelStyle
            {
                FontSize = FontSize.M,
                TextColor = ColorGuide.Black,
                Weight = Weight.Light
            },
            Time = new LabelStyle
            {
                FontSize = FontSize.M,
                TextColor = ColorGuide.Black,
                Weight = Weight.Bold
            }
        };

}
