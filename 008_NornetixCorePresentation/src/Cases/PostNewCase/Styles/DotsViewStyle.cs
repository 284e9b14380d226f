/*
 * Describes how a row of dots is drawn. Each dot's colour depends on whether it was never
 * selected, is selected now, or was selected before. A title label and a counter style go with the
 * dots.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

public record DotsViewStyle
{
    /// <summary>
    /// Title is filled in place on the instance its property initializer already created. Counter
    /// points at CounterStyle.Default itself, so changing it through this preset also changes that
    /// preset.
    /// </summary>
    public static readonly DotsViewStyle Default = new()
    {
        Item = new()
        {
            NeverSelected = new ViewStyle
            {
                BackgroundColor = Color.FromHexString("#E1E1E1")
            },
            NowSelected = new ViewStyle
            {
                BackgroundColor = Color.FromHexString("#9E3C61")
            },
            WasSelected = new ViewStyle
            {
                BackgroundColor = Color.FromHexString("#9E3C61").WithAlpha(0.2f)
            }
        },
        Title = {
            TextColor = Color.FromHexString("#333333"),
            FontSize = 11,
            Weight = Weight.Bold
        },
        Counter = CounterStyle.Default
    };

    public SelectableWithHistoryItemStyle<ViewStyle> Item { get; set; } = new();
    public LabelStyle Title { get; set; } = new();
    public CounterStyle Counter { get; set; } = new();
}
