/*
 * Groups the styles for a poll view: question and id labels, per-option score and description
 * labels, a progress bar, a related-question label and For/Against buttons. Unlike the other style
 * records here, it does not derive from ViewStyle. Icon is a separate ViewStyle and, like
 * RelatedQuestionStyle, may be null.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

public record PollStyle
{
    public ViewStyle? Icon { get; set; } = new();
    public LabelStyle Question { get; set; } = new();
    public LabelStyle PollId { get; set; } = new();

    public LabelStyle ScoreAbsolute { get; set; } = new();
    public LabelStyle ScorePercentage { get; set; } = new();
    public LabelStyle OptionDescription { get; set; } = new();
    public SelectableItemStyle<ViewStyle> ProgressBar { get; set; } = new();
    public LabelStyle? RelatedQuestionStyle { get; set; } = new();

    /// <summary>
    /// A PollStyle created without Default still gets a white tint on both vote buttons. Default
    /// replaces these objects with fully set ones that keep the white tint and add a background and
    /// font colour.
    /// </summary>
    public ButtonWithImageStyle For { get; set; } = new()
    {
        TintColor = "#ffffff".ToColor()
    };

    public ButtonWithImageStyle Against { get; set; } = new()
    {
        TintColor = "#ffffff".ToColor()
    };

    /// <summary>
    /// PollId is set through a nested initializer, editing the LabelStyle already created by its
    /// property initializer, while the other labels get new objects. Both score labels share one
    /// colour and font size 13, and only the percentage is bold.
    /// </summary>
    public static readonly PollStyle Default = new()
    {
        Icon = new ViewStyle
        {
            BackgroundColor = ColorGuide.SoftRed
        },
        Question = new LabelStyle
        {
            FontSize = 15,
            Weight = Weight.Bold,
            TextColor = Color.FromHexString("#333333")
        },
        PollId = { FontSize = 15, TextColor = Color.FromHexString("#999999") },

        ScoreAbsolute = new LabelStyle
        {
            TextColor = Color.FromHexString("#9E3C61"), FontSize = 13
        },
        ScorePercentage = new LabelStyle
        {
            TextColor = Color.FromHexString("#9E3C61"), FontSize = 13, Weight = Weight.Bold
        },
        OptionDescription = new LabelStyle
        {
            TextColor = Color.FromHexString("#333333"), FontSize = 13 
        },

        ProgressBar = SelectableItemStyle.ProgressBar,

        RelatedQuestionStyle = new LabelStyle
        {
            FontSize = 15,
            TextColor = Color.FromHexString("#999999")
        },

        For = new ButtonWithImageStyle
        {
            BackgroundColor = "#7DA2DD".ToColor(),
            FontSize = 13,
            FontColor = ColorGuide.White,
            TintColor = ColorGuide.White
        },

        Against = new ButtonWithImageStyle
        {
            BackgroundColor = "#C556CC".ToColor(),
            FontSize = 13,
            FontColor = ColorGuide.White,
            TintColor = ColorGuide.White
        }
    };
}
