/*
 * Fetches a user's tests and questions summary. LoadPersonalTests and LoadGroupTests both go
 * through LoadTests, and the only difference between them is the TestKind written into the path.
 * Each URL comes from a string template, is resolved by tenant.Url and is wrapped in an absolute
 * Uri. The tests reply is read as a TakeResult of contracts and converted to Test objects.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.TestMaster;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.DataContracts.Converters;
using Nornetix.Core.DataContracts.QBank;
using Nornetix.Core.DataContracts.TestMaster;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Services.TestMaster
{
    public class PersonalTestMasterHttpService : BaseHttpService,
        IPersonalTestMasterHttpService
    {
        /// <summary>
        /// {0} is the member id and {1} the lower-cased test kind name.
        /// </summary>
        private readonly string _testsBaseUri = "api/users/{0}/tests/{1}";
        private readonly string _questionsSummaryBaseUri = "api/users/{0}/questionssummary";

        public PersonalTestMasterHttpService(IClient client) : base(client)
        {
        }

        public async Task<IEnumerable<Test>> LoadPersonalTests(Tenant tenant, string memberId)
        {
            return await LoadTests(tenant, memberId, TestKind.Personal);
        }

        public async Task<IEnumerable<Test>> LoadGroupTests(Tenant tenant, string memberId)
        {
            return await LoadTests(tenant, memberId, TestKind.Group);
        }

        public async Task<QuestionsSummary> LoadQuestionsSummary(Tenant tenant, string memberId)
        {
            var request = new RestRequest(CreateQuestionsSummaryUrl(tenant, memberId), HttpMethod.Get);

            return (await ExecuteRequestToProtectedUrl<QuestionsSummaryContract>(request)).Data.AsQuestionsSummary();
        }

        private async Task<IEnumerable<Test>> LoadTests(Tenant tenant, string memberId, TestKind kind)
        {
            // The request asks for all items by passing TakeOptions.All to AddTakeOptions.
            var request = new RestRequest(CreateTestsUrl(tenant, memberId, kind), HttpMethod.Get)
                .AddTakeOptions(TakeOptions.All);

            var testsResponse = await ExecuteRequestToProtectedUrl<TakeResult<TestContract>>(request);

            return testsResponse.Data.AsTestsList();
        }

        private Uri CreateTestsUrl(Tenant tenant, string memberId, TestKind kind)
        {
            // TestKind.Personal becomes "personal", so member "42" yields
            // api/users/42/tests/personal.
            var convertedKind = kind.ToString().ToLower();
            // UriKind.Absolute makes the Uri constructor throw UriFormatException if tenant.Url
            // returns a relative string.
            return new Uri(tenant.Url(string.Format(_testsBaseUri, memberId, convertedKind)), UriKind.Absolute);
        }

        private Uri CreateQuestionsSummaryUrl(Tenant tenant, string memberId)
        {
            // Same absolute-Uri rule as the tests URL; member "42" yields
            // api/users/42/questionssummary.
            return new Uri(tenant.Url(string.Format(_questionsSummaryBaseUri, memberId)), UriKind.Absolute);
        }
    }
}
