/*
 * Skill evaluations addressed by string id: get, grade with a plain int and a comment, decline,
 * create from an enter request, and read a group's options.
 */
using Nornetix.Core.BusinessLogic.Account;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Evaluation
{
	public interface ISkillEvaluationService
	{
		Task<SkillEvaluation> Grade(string id, int grade, string comment);
		Task<SkillEvaluation> Get(string id);
		Task Decline(string id);
		Task<ActionResult> Create(SkillEvaluationEnterRequest requestInfo);
		Task<ActionResult> Create(SkillEvaluationEnterRequest requestInfo, CancellationToken ct);
		Task<SkillEvaluationOptions> GetOptions(string groupId);
		Task<SkillEvaluationOptions> GetOptions(string groupId, CancellationToken ct);
	}
}
