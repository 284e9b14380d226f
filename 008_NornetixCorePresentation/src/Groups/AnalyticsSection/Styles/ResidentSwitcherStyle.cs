/*
 * Holds button styles for the resident switcher's enabled and disabled states and for the switcher
 * itself.
 */
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.Styles;

public record ResidentSwitcherStyle
{
    public ButtonStyle Enabled { get; set; }
    public ButtonStyle Disabled { get; set; }
    public ButtonStyle Switcher { get; set; }

    /// <summary>
    /// Builds a new record on every access, so changing one copy never alters another.
    /// </summary>
    public static ResidentSwitcherStyle Default => new()
    {
        Enabled = ButtonStyle.SecondaryWhite,
        Disabled = ButtonStyle.Disabled,
        Switcher = ButtonStyle.SecondaryWhite
    };
}
