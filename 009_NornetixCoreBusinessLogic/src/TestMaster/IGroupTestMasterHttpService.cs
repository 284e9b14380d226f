/*
 * Tenant-scoped loading of a group member's test suite and question summary. The summary request
 * carries a KnowledgeCalculationType, and neither call takes a CancellationToken.
 */
using System.Threading.Tasks;
using Nornetix.Core.Http;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.Common;

namespace Nornetix.Core.BusinessLogic.TestMaster
{
	public interface IGroupTestMasterHttpService
	{
		Task<TestSuite> LoadTestSuite(Tenant tenant, string groupId, string memberId);
		Task<QuestionsSummary> LoadQuestionsSummary(Tenant tenant, string groupId, string memberId, KnowledgeCalculationType knowledgeCalculationType);
	}
}
