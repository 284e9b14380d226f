/*
 * Declares the tenant-scoped QBank calls keyed by test code. They read test info and startup
 * versions; start, answer, submit and delete tests; tag questions; and load single questions.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.OfflineContent;
using Nornetix.Core.Data.QBank;

namespace Nornetix.Core.BusinessLogic.QBank
{
    public interface IQBankHttpService
    {
        Task<Test> LoadTestInfo(Tenant tenant, string testCode);

        Task<IEnumerable<TestStartupVersion>> LoadStartupVersions(Tenant tenant, string testCode);

        Task<UserTest> LoadTest(Tenant tenant, string testCode);

        Task<UserTest> StartTest(Tenant tenant, string testCode);

        /// <summary>
        /// The same operation is named SubmitTest in IQBankService.
        /// </summary>
        Task<UserTest> SumbitTest(Tenant tenant, string testCode);

        Task<TestDryRun> StartDryRun(Tenant tenant, string testCode, TestDryRunOptions options);

        Task<QuestionAnswer> MakeAnswer(Tenant tenant, string testCode, string qid, int answer);

        Task<IEnumerable<QuestionAnswer>> GetAnswers(Tenant tenant, string testCode);

        Task TagQuestion(Tenant tenant, string question, bool isTagged);

        Task DeleteTestResults(Tenant tenant, string testcode);

        /// <summary>
        /// The second overload adds a token string to the test code.
        /// </summary>
        Task DeleteTestResults(Tenant tenant, string testCode, string token);

        Task DeleteTest(Tenant tenant, string memberId, string testCode);

        /// <summary>
        /// This is the only call in this interface that takes a CancellationToken.
        /// </summary>
        Task<Question> LoadQuestion(Tenant tenant, string qRef, CancellationToken ct);

        /// <summary>
        /// Takes only a URL and no Tenant.
        /// </summary>
        Task<UserTest> StartTestByLink(string url);
    }
}
