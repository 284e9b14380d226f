/*
 * Holds the label styles for a counter that shows a current value beside a total, with a shared
 * preset in Default.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

public record CounterStyle
{
    /// <summary>
    /// The preset repeats the property defaults below: the current value is bold, while the total
    /// keeps the label's default weight.
    /// </summary>
    public static readonly CounterStyle Default = new()
    {
        Current = new LabelStyle
        {
            TextColor = Color.FromHexString("#333333"),
            FontSize = 15,
            Weight = Weight.Bold
        },
        Total = new LabelStyle
        {
            TextColor = Color.FromHexString("#333333"),
            FontSize = 15,
        },
    };

    public LabelStyle Current { get; set; } = new()
    {
        TextColor = Color.FromHexString("#333333"),
        FontSize = 15,
        Weight = Weight.Bold
    };

    public LabelStyle Total { get; set; } = new()
    {
        TextColor = Color.FromHexString("#333333"),
        FontSize = 15,
    };
}
