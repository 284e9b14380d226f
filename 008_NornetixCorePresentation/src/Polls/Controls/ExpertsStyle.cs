/*
 * Holds the label styles for six text roles in the experts list: accented and normal header text,
 * index, name, location and badge value. Default supplies a ready set in which most roles are bold
 * or medium-sized and take their colors from ColorGuide.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Polls.Controls;

public record ExpertsStyle
{
    public LabelStyle HeaderAccent { get; set; }
    public LabelStyle HeaderNormal { get; set; }
    public LabelStyle Index { get; set; }
    public LabelStyle Name { get; set; }
    public LabelStyle Location { get; set; }
    public LabelStyle BadgeValue { get; set; }

    /// <summary>
    /// Default is one shared instance whose properties have setters, so assigning a property on it
    /// changes it for every reader; a with expression copies only the record, not the LabelStyle
    /// objects inside it.
    /// </summary>
    public static readonly ExpertsStyle Default = new()
    {
        HeaderAccent = new LabelStyle
        {
            Weight = Weight.Bold,
            FontSize = FontSize.M,
            TextColor = ColorGuide.SilverLakeBlue
        },
        HeaderNormal = new LabelStyle
        {
            Weight = Weight.Bold,
            FontSize = FontSize.M,
            TextColor = ColorGuide.Black
        },
        Index = new LabelStyle
        {
            Weight = Weight.Bold,
            FontSize = FontSize.M,
            TextColor = ColorGuide.Black
        },
        Name = new LabelStyle
        {
            FontSize = FontSize.S,
            TextColor =  "#658AB6".ToColor()
        },
        Location = new LabelStyle
        {
            FontSize = FontSize.XS,
            TextColor = ColorGuide.Gray
        },
        BadgeValue = new LabelStyle
        {
            Weight = Weight.Bold,
            FontSize = FontSize.S,
            TextColor = ColorGuide.Gray
        }
    };
}
