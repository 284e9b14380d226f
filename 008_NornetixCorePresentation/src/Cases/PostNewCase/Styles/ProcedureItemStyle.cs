/*
 * Styles one entry in a procedure list: a background inherited from ViewStyle, plus three text
 * labels for the title, description and date.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

public record ProcedureItemStyle : ViewStyle
{
    /// <summary>
    /// The three label properties are get-only, so these blocks fill their existing instances. Font
    /// sizes step from 15 bold for the description down to 13 for the title and 11 for the date.
    /// </summary>
    public static readonly ProcedureItemStyle Default = new()
    {
        BackgroundColor = "#EFEFF4".ToColor(),
        ProcedureTitleStyle =
        {
            FontSize = 13,
            TextColor = Color.FromHexString("#999999")
        },
        ProcedureDescriptionStyle =
        {
            Weight = Weight.Bold,
            FontSize = 15,
            TextColor = Color.FromHexString("#333333")
        },
        ProcedureDateStyle =
        {
            FontSize = 11,
            TextColor = Color.FromHexString("#999999")
        }
    };
    #region Content & Placeholder
    public LabelStyle ProcedureTitleStyle { get; } = new();
    public LabelStyle ProcedureDescriptionStyle { get; } = new();
    public LabelStyle ProcedureDateStyle { get; } = new();
    #endregion
}
