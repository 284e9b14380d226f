/*
 * Defines six ready-made pairings of a bold value label with a title label, in two size steps and
 * three colorings. In the Small presets the value uses FontSize.M and the title FontSize.S. The
 * Large presets move each one step up, to L and M. So the value always sits one size step above
 * its title, and within each preset both labels share one text color.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public class LabelWithValueStyle
{
    /// <summary>
    /// These fields are built once and shared. The reference cannot change, but Value and Title are
    /// settable, so assigning through a preset changes it for every user.
    /// </summary>
    public static readonly LabelWithValueStyle Small = new LabelWithValueStyle
    {
        Value = new LabelStyle
        {
            FontSize = FontSize.M,
            TextColor = ColorGuide.Black,
            Weight = Weight.Bold,
        },
        Title = new LabelStyle
        {
            FontSize = FontSize.S,
            TextColor = ColorGuide.Black,
        }
    };
    /// <summary>
    /// Each colored variant writes the same hex string twice, once for the value and once for the
    /// title. Changing the color means editing both.
    /// </summary>
    public static readonly LabelWithValueStyle SmallBlue = new LabelWithValueStyle
    {
        Value = new LabelStyle
        {
            FontSize = FontSize.M,
            TextColor = "#395682".ToColor(),
            Weight = Weight.Bold,
        },
        Title = new LabelStyle
        {
            FontSize = FontSize.S,
            TextColor = "#395682".ToColor(),
        }
    };
    public static readonly LabelWithValueStyle SmallRed = new LabelWithValueStyle
    {
        Value = new LabelStyle
        {
            FontSize = FontSize.M,
            TextColor = "#c51d6e".ToColor(),
            Weight = Weight.Bold,
        },
        Title = new LabelStyle
        {
            FontSize = FontSize.S,
            TextColor = "#c51d6e".ToColor(),
        }
    };
    public static readonly LabelWithValueStyle Large = new LabelWithValueStyle
    {
        Value = new LabelStyle
        {
            FontSize = FontSize.L,
            TextColor = ColorGuide.Black,
            Weight = Weight.Bold,
        },
        Title = new LabelStyle
        {
            FontSize = FontSize.M,
            TextColor = ColorGuide.Black,
        }
    };
    public static readonly LabelWithValueStyle LargeBlue = new LabelWithValueStyle
    {
        Value = new LabelStyle
        {
            FontSize = FontSize.L,
            TextColor = "#395682".ToColor(),
            Weight = Weight.Bold,
        },
        Title = new LabelStyle
        {
            FontSize = FontSize.M,
            TextColor = "#395682".ToColor(),
        }
    };
    public static readonly LabelWithValueStyle LargeRed = new LabelWithValueStyle
    {
        Value = new LabelStyle
        {
            FontSize = FontSize.L,
            TextColor = "#c51d6e".ToColor(),
            Weight = Weight.Bold,
        },
        Title = new LabelStyle
        {
            FontSize = FontSize.M,
            TextColor = "#c51d6e".ToColor(),
        }
    };
    
    /// <summary>
    /// The title styles above set no Weight, so only the value label is given Bold explicitly.
    /// </summary>
    public LabelStyle Value { get; set; }
    public LabelStyle Title { get; set; }
}
