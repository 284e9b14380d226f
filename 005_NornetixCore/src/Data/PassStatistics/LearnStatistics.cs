/*
 * Holds two completion figures as floats beside integer counts of learned and total items, with no
 * range enforced.
 */
namespace Nornetix.Core.Data.PassStatistics;

public record LearnStatistics
{
    public float MasteryCompletion { get; set; }

    public float ItemsCompletion { get; set; }

    public int LearnedCount { get; set; }

    public int TotalCount { get; set; }
}
