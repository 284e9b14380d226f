/*
 * A get-only pairing of an exam type with its tests, grouped within a TestSuite.
 */
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Data.QBank;

namespace Nornetix.Core.BusinessLogic.TestMaster
{
	public class TestSet
	{
		public TestExamType ExamType { get; }
		public IEnumerable<Test> Tests { get; }

		public TestSet(TestExamType examType, IEnumerable<Test> tests)
		{
			ExamType = examType;
			Tests = tests;
		}
	}
}
