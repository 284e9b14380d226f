/*
 * Converts test-master contracts into models, descending from suite to set to test and using the
 * QBank AsTest converter for each test. Each method returns null for a null contract.
 */
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.TestMaster;
using Nornetix.Core.Data.Common;
using Nornetix.Core.DataContracts.QBank;
using Nornetix.Core.DataContracts.TestMaster;

namespace Nornetix.Core.DataContracts.Converters;

public static class TestMasterConverter
{
	public static TestSuite AsTestSuite(this TestSuiteContract contract)
	{
		if(contract is null) 
			return null;


		// Sets must not be null, because Select throws on a null source; the query is deferred, so
		// each set is converted when the sequence is enumerated.
		var sets = contract.Sets.Select(s => s.AsTestSet());
		
		return new TestSuite(
			groupId: contract.GroupId, 
			memberId: contract.MemberId, 
			sets: sets);
	}

	public static TestSet AsTestSet(this TestSetContract contract)
	{
		if (contract is null)
			return null;

		// Null entries in Tests become null tests, because AsTest returns null for them.
		var tests = contract.Tests.Select(t => QBankConverters.AsTest(t));

		return new TestSet(
			examType: contract.ExamType, 
			tests: tests);
	}

	public static QuestionsSummary AsQuestionsSummary(
		this QuestionsSummaryContract contract)
	{
		if (contract is null)
			return null;

		return new QuestionsSummary(
			percentCorrect: contract.PercentCorrect, 
			questionsCorrect: contract.QuestionsCorrect, 
			questionsTaken: contract.QuestionsTaken, 
			questionsRemaining: contract.QuestionsRemaining);
	}

	public static List<Test> AsTestsList(this TakeResult<TestContract> contract)
	{
		if(contract is null)
			return null;

		// Only the converted items are kept, and the paging fields are dropped; Items must be
		// non-null here.
		return contract.Items.Select(i => i.AsTest()).ToList();
	}
}
