/*
 * Extends the resident record with assigned activity filters and separate learning statistics for
 * cards and for questions with articles.
 */
namespace Nornetix.Core.Data.PassStatistics;

public record DailyReadingResidentInfo : ResidentInfo
{
    public List<ActivityFilter> AssignedCategories { get; set; }

    public LearnStatistics Cards { get; set; }

    public LearnStatistics QuestionsAndArticles { get; set; }
}
