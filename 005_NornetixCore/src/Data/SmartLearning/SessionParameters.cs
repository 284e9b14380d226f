namespace Nornetix.Core.Data.SmartLearning;

/// <summary>
/// Options of a new session; TopicId starts it on one topic.
/// </summary>
public record SessionParameters
{
    public int? TopicId { get; set; }
}
