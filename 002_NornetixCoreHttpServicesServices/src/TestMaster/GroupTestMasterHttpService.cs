/*
 * Loads a group member's test suite and questions summary from tenant-scoped endpoints. Each
 * public method fills the group id and member id into a base template and appends a relative part.
 * It then resolves the path with tenant.Url and sends a GET through the protected-URL helper. The
 * returned contract is converted into a business-logic object.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.TestMaster;
using Nornetix.Core.DataContracts.Converters;
using Nornetix.Core.DataContracts.TestMaster;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Nornetix.Core.HttpServices.Services.TestMaster
{
    public class GroupTestMasterHttpService : BaseHttpService,
        IGroupTestMasterHttpService
    {
        /// <summary>
        /// {0} is the group id and {1} the member id. The trailing slash lets a relative segment be
        /// appended directly.
        /// </summary>
        private readonly string _groupMemberInfoBaseUri = "api/groups/{0}/members/{1}/";
        private readonly string _questionsSummaryBaseUri = "api/groups/{0}/members/{1}/questionssummary";

        public GroupTestMasterHttpService(IClient client) : base(client)
        {
        }

        public async Task<TestSuite> LoadTestSuite(Tenant tenant,
            string groupId, string memberId)
        {
            // With group "7" and member "42", the path becomes api/groups/7/members/42/testsuite
            // before tenant.Url resolves it.
            var request = new RestRequest(CreateTestSuiteUrl(tenant, groupId, memberId, "testsuite"), HttpMethod.Get);

            return (await ExecuteRequestToProtectedUrl<TestSuiteContract>(request)).Data.AsTestSuite();
        }

        public async Task<QuestionsSummary> LoadQuestionsSummary(
            Tenant tenant, string groupId, string memberId, KnowledgeCalculationType knowledgeCalculationType)
        {
            // The query value is the enum's string form. It is appended directly after
            // questionssummary, with no slash between them.
            var request = new RestRequest(CreateQuestionsSummaryUrl(tenant, groupId, memberId, 
                $"?calculationType={knowledgeCalculationType}"), HttpMethod.Get);

            return (await ExecuteRequestToProtectedUrl<QuestionsSummaryContract>(request)).Data.AsQuestionsSummary();
        }

        private string CreateTestSuiteUrl(Tenant tenant, string groupId,
            string memberId, string relativeUrl)
        {
            return tenant.Url(
                string.Format(_groupMemberInfoBaseUri, groupId, memberId) + relativeUrl);
        }

        private string CreateQuestionsSummaryUrl(Tenant tenant, string groupId, string memberId, string relativeUrl)
        {
            return tenant.Url(
                string.Format(_questionsSummaryBaseUri, groupId, memberId) + relativeUrl);
        }
    }
}
