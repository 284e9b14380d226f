using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;

/// <summary>
/// The look of a wide card: its main title's backdrop (the style itself) and label, the sorting
/// boxes' titles and the titled text boxes.
/// </summary>
public record WideViewStyle : ViewStyle
{
    public LabelStyle Main { get; init; } = new() { FontSize = 15, TextColor = Color.FromHexString("#333333"), Weight = Weight.Bold };

    public SortingBoxStyle SortingBox { get; init; } = new();

    public TitleWithTextBoxStyle TitleWithText { get; init; } = new();

    public static WideViewStyle Default { get; } = new() { BackgroundColor = Color.FromHexString("#FFFFFF") };

    public record SortingBoxStyle
    {
        public LabelStyle Title { get; init; } = new() { FontSize = 11, TextColor = Color.FromHexString("#999999"), Weight = Weight.Bold };
    }

    public record TitleWithTextBoxStyle
    {
        public LabelStyle Title { get; init; } = new() { FontSize = 11, TextColor = Color.FromHexString("#999999") };

        public LabelStyle Text { get; init; } = new() { FontSize = 13, TextColor = Color.FromHexString("#333333") };
    }
}
