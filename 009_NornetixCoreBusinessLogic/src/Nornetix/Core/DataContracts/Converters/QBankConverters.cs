/*
 * Converts question-bank test contracts into models through extension methods. AsTest converts the
 * nested summary and state snapshot first and then builds the Test. AsTestStartupVersion wraps a
 * converted test and derives its PASS-resident flag from the request type. All converters here
 * except AsTestSummary return null for a null contract; AsTestSummary expects a non-null one,
 * which AsTest ensures with a null-conditional call.
 */
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.DataContracts.QBank;

namespace Nornetix.Core.DataContracts.Converters;

public static class QBankConverters
{
	public static Test AsTest(this TestContract contract)
	{
		if (contract is null)
		{
			return null;
		}

		// A missing summary stays null instead of reaching AsTestSummary, which reads the
		// contract's members without a null check.
		var summary = contract.Summary?.AsTestSummary();
		// No null-conditional call is needed here because AsUserTestStateSnapshot itself returns
		// null for a null snapshot.
		var snapshot = contract.StateSnapshot.AsUserTestStateSnapshot();

		return new Test(
			testCode: contract.TestCode,
			testName: contract.TestName,
			timeAllowed: contract.TimeAllowed,
			questionsCount: contract.QuestionsCount,
			createdOn: contract.CreatedOn,
			startedOn: contract.StartedOn,
			completedOn: contract.CompletedOn,
			summary: summary,
			examType: contract.ExamType,
			kind: contract.Kind,
			executionMode: contract.ExecutionMode,
			stateSnapshot: snapshot);
	}

	public static TestSummary AsTestSummary(this TestSummaryContract contract)
	{
		return new TestSummary(
			correct: contract.Correct,
			incorrect: contract.Incorrect,
			total: contract.Total,
			unanswered: contract.Unanswered);
	}

	public static TestStartupVersion AsTestStartupVersion(this TestStartupVersionContract contract)
	{
		if (contract is null)
		{
			return null;
		}
		// Only the PassResident request type marks the version as taken as a PASS resident.
		var asPassResident = contract.Type == TestStartupRequestTypeContract.PassResident;
		return new TestStartupVersion(
			requireConfirmation: contract.RequireConfirmation,
			asPassResident: asPassResident,
			test: contract.Test.AsTest());
	}

	public static QuestionAnswer AsModel(this QuestionAnswerContract contract)
	{
		if (contract is null)
		{
			return null;
		}

		return new QuestionAnswer
		{
			QuestionReference = contract.QuestionReference,
			Answer = contract.Answer
		};
	}

	public static UserTestStateSnapshot AsUserTestStateSnapshot(this UserTestStateSnapshotContract contract)
	{
		if (contract is null)
		{
			return null;
		}

		return new UserTestStateSnapshot(
			dateUTC: contract.Date,
			state: contract.State);
	}
}
