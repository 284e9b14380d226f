/*
 * Groups the label styles for a resident's Name, Tcl and Focus text with a send-button style,
 * offered as one Default preset.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public record ResidentInfoStyle
{
    public LabelStyle Name { get; set; }
    public LabelStyle Tcl { get; set; }
    public LabelStyle Focus { get; set; }
    public ButtonWithImageStyle Send { get; set; }
    
    /// <summary>
    /// Unlike getter-based presets, this is a single shared instance built once. Its properties are
    /// settable, so changes reach every user.
    /// </summary>
    public static readonly ResidentInfoStyle Default =
        new()
    {
        Name = new LabelStyle
        {
            FontSize = FontSize.S,
            TextColor = "#658AB6".ToColor()
        },
        Tcl = new LabelStyle
        {
            FontSize = FontSize.S,
            TextColor = "#898989".ToColor()
        },
        Focus = new LabelStyle
        {
            FontSize = FontSize.XS,
            TextColor = ColorGuide.Black
        },
        Send = ButtonWithImageStyle.SendMessageSmallStyle

    };
}
