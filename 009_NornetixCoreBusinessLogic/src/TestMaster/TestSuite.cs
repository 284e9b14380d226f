/*
 * A member's test sets within a group, returned by LoadTestSuite and set once through the
 * constructor, since the setters are private.
 */
using System.Collections;

namespace Nornetix.Core.BusinessLogic.TestMaster
{
	public class TestSuite
	{

		public string GroupId { get; private set; }
		public string MemberId { get; private set; }
		public IEnumerable<TestSet> Sets { get; private set; }

		public TestSuite(string groupId, string memberId, IEnumerable<TestSet> sets)
		{
			GroupId = groupId;
			MemberId = memberId;
			Sets = sets;
		}
	}
}
