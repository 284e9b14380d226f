/*
 * The same two group test loads as the HTTP contract, without the Tenant parameter.
 */
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.TestMaster
{
	public interface IGroupTestMasterService
	{
		Task<TestSuite> LoadTestSuite(string groupId, string memberId);
		Task<QuestionsSummary> LoadQuestionsSummary(string groupId, string memberId, KnowledgeCalculationType knowledgeCalculationType);
	}
}
