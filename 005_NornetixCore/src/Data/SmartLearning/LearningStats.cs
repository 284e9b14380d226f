/*
 * Time spent measured against a target time, both as spans.
 */
namespace Nornetix.Core.Data.SmartLearning;

public record LearningStats
{
    public TimeSpan TargetTime { get; set; }
    public TimeSpan TimeSpent { get; set; }
}
