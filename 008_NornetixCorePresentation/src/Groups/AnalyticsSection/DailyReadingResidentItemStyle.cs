/*
 * Groups the styles for one resident's daily reading item: the resident info plus two small
 * double-progress charts, each with a legend.
 */
namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public record DailyReadingResidentItemStyle
{
    /// <summary>
    /// Each read of DefaultSmall builds a new object, so Cards and QuestionsAndArticles do not
    /// share an instance.
    /// </summary>
    public static readonly DailyReadingResidentItemStyle Default = new()
    {
        Info = ResidentInfoStyle.Default,
        Cards = DoubleProgressWithLegendStyle.DefaultSmall,
        QuestionsAndArticles = DoubleProgressWithLegendStyle.DefaultSmall,
    };

    public ResidentInfoStyle? Info { get; set; }

    public DoubleProgressWithLegendStyle? Cards { get; set; }

    public DoubleProgressWithLegendStyle? QuestionsAndArticles { get; set; }
}
