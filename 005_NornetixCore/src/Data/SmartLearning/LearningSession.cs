/*
 * Identifies one learning session by its string id.
 */
namespace Nornetix.Core.Data.SmartLearning;

public record LearningSession
{
    public string Id { get; set; }
}
