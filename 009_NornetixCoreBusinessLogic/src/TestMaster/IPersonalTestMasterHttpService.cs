/*
 * Tenant-scoped loading of a member's personal tests, group tests and question summary. None of
 * the three calls accepts a CancellationToken.
 */
using Nornetix.Core.BusinessLogic.QBank;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.TestMaster
{
	public interface IPersonalTestMasterHttpService
	{
		Task<IEnumerable<Test>> LoadPersonalTests(Tenant tenant, string memberId);
		Task<IEnumerable<Test>> LoadGroupTests(Tenant tenant, string memberId);
		Task<QuestionsSummary> LoadQuestionsSummary(Tenant tenant, string memberId);
	}
}
