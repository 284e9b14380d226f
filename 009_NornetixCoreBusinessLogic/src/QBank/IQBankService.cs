/*
 * Declares the QBank operations without a Tenant, mirroring IQBankHttpService except that
 * LoadTestInfo has no counterpart here.
 */
using Nornetix.Core.Data.QBank;

namespace Nornetix.Core.BusinessLogic.QBank
{
    public interface IQBankService
    {
        Task<IEnumerable<TestStartupVersion>> LoadStartupVersions(string testCode);

        Task<UserTest> LoadTest(string testCode);

        Task<UserTest> StartTest(string testCode);

        Task<UserTest> SubmitTest(string testCode);

        Task<TestDryRun> StartDryRun(string testCode, TestDryRunOptions options);

        Task<QuestionAnswer> MakeAnswer(string testCode, string qid, int answer);

        Task<IEnumerable<QuestionAnswer>> GetAnswers(string testCode);

        Task TagQuestion(string question, bool isTagged);

        /// <summary>
        /// Has two overloads as in the HTTP interface: one takes only the test code, and the other
        /// also takes a token string.
        /// </summary>
        Task DeleteTestResults(string testCode);

        Task DeleteTestResults(string testCode, string token);

        Task DeleteTest(string memberId, string testCode);

        /// <summary>
        /// Only LoadQuestion accepts a CancellationToken.
        /// </summary>
        Task<Question> LoadQuestion(string qRef, CancellationToken ct);

        Task<UserTest> StartTestByLink(string url);
    }
}
