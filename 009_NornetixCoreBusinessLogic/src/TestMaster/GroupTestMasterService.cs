/*
 * Loads a group member's test suite and question summary by forwarding each call, with the current
 * tenant, to the group test HTTP service. The knowledge calculation type passes through unchanged,
 * and neither call takes a cancellation token.
 */
using Nornetix.Core.BusinessLogic.QBank;

namespace Nornetix.Core.BusinessLogic.TestMaster;

public class GroupTestMasterService : IGroupTestMasterService
{
	public GroupTestMasterService(IGroupTestMasterHttpService groupTestMasterHttpService)
	{
		_groupTestMasterHttpService = groupTestMasterHttpService;
	}
	
	public async Task<TestSuite> LoadTestSuite(string groupId, string memberId)
		=> await _groupTestMasterHttpService.LoadTestSuite(Tenant.Current, groupId, memberId);

	public async Task<QuestionsSummary> LoadQuestionsSummary(string groupId, string memberId, KnowledgeCalculationType knowledgeCalculationType)
		=> await _groupTestMasterHttpService.LoadQuestionsSummary(Tenant.Current, groupId, memberId, knowledgeCalculationType);

	readonly IGroupTestMasterHttpService _groupTestMasterHttpService;
}
