/*
 * Styles the procedure history section: a header, the pending-procedure field and each listed
 * procedure item, all starting from shared form styles.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

public record ProcedureHistorySectionStyle
{
    public static readonly ProcedureHistorySectionStyle Default = new()
    {
        Header = FormItemStyle.OptionalInput,
        ProcedurePending = FormItemStyle.RequiredInput with
        {
            Input = FormItemStyle.RequiredInput.Input with
            {
                DisableState = new LabelStyle
                {
                    BackgroundColor = "#EFEFF4".ToColor()
                },
                BorderColor = null,
                BorderWidth = null
            }
        },
        Item = ProcedureItemStyle.Default
    };

    #region Content & Placeholder
    public FormItemStyle<LabelStyle> Header { get; set; } = new();
    public FormItemStyle<LabelStyle> ProcedurePending { get; set; } = new();
    public ProcedureItemStyle Item { get; set; } = new();
    #endregion
}
