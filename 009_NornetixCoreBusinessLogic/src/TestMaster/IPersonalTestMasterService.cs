/*
 * Tenant-free version of the personal test loads: personal tests, group tests and question
 * summary, each keyed only by member id.
 */
using Nornetix.Core.BusinessLogic.QBank;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.TestMaster
{
	public interface IPersonalTestMasterService
	{
		Task<IEnumerable<Test>> LoadPersonalTests(string memberId);
		Task<IEnumerable<Test>> LoadGroupTests(string memberId);
		Task<QuestionsSummary> LoadQuestionsSummary(string memberId);
	}
}
