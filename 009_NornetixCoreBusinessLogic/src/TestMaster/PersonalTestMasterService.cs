/*
 * Loads a member's personal tests, group tests and question summary by forwarding each call, with
 * the current tenant, to the personal test HTTP service. Results come back as the service gives
 * them, and no call takes a cancellation token.
 */
using Nornetix.Core.BusinessLogic.QBank;

namespace Nornetix.Core.BusinessLogic.TestMaster;

public class PersonalTestMasterService : IPersonalTestMasterService
{
	public PersonalTestMasterService(IPersonalTestMasterHttpService personalTestMasterHttpService)
	{
		_personalTestMasterHttpService = personalTestMasterHttpService;
	}

	public async Task<IEnumerable<Test>> LoadPersonalTests(string memberId)
		=> await _personalTestMasterHttpService.LoadPersonalTests(Tenant.Current, memberId);

	public async Task<IEnumerable<Test>> LoadGroupTests(string memberId)
		=> await _personalTestMasterHttpService.LoadGroupTests(Tenant.Current, memberId);

	public async Task<QuestionsSummary> LoadQuestionsSummary(string memberId)
		=> await _personalTestMasterHttpService.LoadQuestionsSummary(Tenant.Current, memberId);

	readonly IPersonalTestMasterHttpService _personalTestMasterHttpService;
}
