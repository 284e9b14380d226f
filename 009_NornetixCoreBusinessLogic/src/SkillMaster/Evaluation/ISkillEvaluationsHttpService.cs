/*
 * Tenant-scoped skill evaluation calls, each taking a Tenant first. GetIncomingEvaluations returns
 * a list, and Decline is the only member without a CancellationToken.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Evaluation
{
	public interface ISkillEvaluationsHttpService
	{
		Task<SkillEvaluation> Get(Tenant tenant, string id, CancellationToken ct);
		Task Create(Tenant tenant, SkillEvaluationEnterRequest requestInfo, CancellationToken ct);
		Task<SkillEvaluation> Grade(Tenant tenant, string id, int grade, string comment, CancellationToken ct);
		Task<IList<SkillEvaluation>> GetIncomingEvaluations(Tenant tenant, CancellationToken ct);
		Task Decline(Tenant tenant, string id);
		Task<SkillEvaluationOptions> GetOptions(Tenant tenant, string groupId, CancellationToken ct);
	}
}
