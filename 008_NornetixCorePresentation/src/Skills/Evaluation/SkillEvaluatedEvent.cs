/*
 * Carries the group and skill identifiers of a skill that was evaluated.
 */
namespace Nornetix.Core.Presentation.Skills.Evaluation;

public sealed class SkillEvaluatedEvent
{
	public string GroupId { get; set; }
	public string SkillId { get; set; }
}
