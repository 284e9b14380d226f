/*
 * Carries the id of an evaluation to grade and whether to decline it.
 */
namespace Nornetix.Core.Presentation.Skills.Evaluation;

public class GradeSkillEvaluationMessage
{
    public string EvaluationId { get; set; }
    public bool Decline { get; set; }
}
