/*
 * Client for question-bank tests. It covers loading test info and startup versions, loading,
 * starting and submitting a test, dry runs, answers, question tags, deleting results or personal
 * tests, loading a single question, and starting a test from a link. URLs are built by three
 * helpers that join a tenant base path with a relative part. Each request goes through
 * ExecuteRequestToProtectedUrl, and the returned contracts are mapped to models by converter
 * extensions. Calls that return a whole test pass through AsUserTest, which also records the
 * client-server clock difference taken from the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Mapping;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.QBank.Obsolete.Helpers;
using Nornetix.Core.Data.QBank;
using Nornetix.Core.DataContracts;
using Nornetix.Core.DataContracts.Converters;
using Nornetix.Core.DataContracts.QBank;
using Nornetix.Core.HttpServices.Extentions;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Services.QBank
{
    public class QBankHttpService : BaseHttpService, IQBankHttpService
    {
        public QBankHttpService(IClient client) : base(client)
        {
        }

        public async Task<Test> LoadTestInfo(Tenant tenant, string testCode)
        {
            // Same URL as LoadTest but without expand=true. Only the contract's AsTest mapping is
            // used here, and its questions and answers are ignored.
            var request = new RestRequest(CreateTestUrl(tenant, testCode), HttpMethod.Get);

            var response = await ExecuteRequestToProtectedUrl<TestContract>(request).ConfigureAwait(false);

            return response.Data.AsTest();
        }

        public async Task<IEnumerable<TestStartupVersion>> LoadStartupVersions(Tenant tenant, string testCode)
        {
            // The test code is put into the query string as written, not added through
            // AddQueryParameter.
            var request = new RestRequest(tenant.Url($"api/teststartup?testCode={testCode}"), HttpMethod.Get);

            var response = await ExecuteRequestToProtectedUrl<List<TestStartupVersionContract>>(request).ConfigureAwait(false);

            // Select is deferred, so each enumeration of the returned sequence maps the contracts
            // again.
            return response.Data.Select(v => v.AsTestStartupVersion());
        }

        public async Task<UserTest> LoadTest(Tenant tenant, string testCode)
        {
            // Adds expand=true to the test URL. The result goes through AsUserTest, which maps the
            // contract's Questions and Answers as well as the test itself.
            var request = new RestRequest(CreateTestUrl(tenant, testCode), HttpMethod.Get).AddQueryParameter("expand", true);
            
            var response = await ExecuteRequestToProtectedUrl<TestContract>(request).ConfigureAwait(false);

            return AsUserTest(response, response.Data);
        }

        public async Task<UserTest> StartTest(Tenant tenant, string testCode)
        {
            // With testCode "T1", the URL becomes ".../api/tests/T1/start".
            var request = new RestRequest(CreateTestUrl(tenant, $"{testCode}/start"), HttpMethod.Post).AddQueryParameter("expand", true);

            var response = await ExecuteRequestToProtectedUrl<TestContract>(request).ConfigureAwait(false);

            return AsUserTest(response, response.Data);
        }

        public async Task<UserTest> SumbitTest(Tenant tenant, string testCode)
        {
            // POSTs to ".../api/tests/{testCode}/complete" and returns the test state from the
            // response.
            var request = new RestRequest(CreateTestUrl(tenant, $"{testCode}/complete"), HttpMethod.Post).AddQueryParameter("expand", true);

            var response = await ExecuteRequestToProtectedUrl<TestContract>(request).ConfigureAwait(false);

            return AsUserTest(response, response.Data);
        }

        public async Task<TestDryRun> StartDryRun(Tenant tenant, string testCode, TestDryRunOptions options)
        {
            var request = new RestRequest(CreateTestUrl(tenant, $"{testCode}/dryrun"), HttpMethod.Post);
            // Without options the POST is sent with no body.
            if (options != null)
            {
                request.AddBody(options);
            }
            
            var response = await ExecuteRequestToProtectedUrl<TestDryRunContract>(request).ConfigureAwait(false);
            
            var value = response.Data;
            
            // Only the dry run's code, name and mapped question array are kept from the contract.
            return new TestDryRun { 
                TestCode = value.TestCode,
                TestName = value.TestCode,
                Questions = value.Questions.Select(x => x.AsQuestion()).ToArray()
            };
        }

        public async Task<QuestionAnswer> MakeAnswer(Tenant tenant, string testCode, string qid, int answer)
        {
            // PUT to ".../api/tests/{testCode}/answers/{qid}". The body repeats qid as
            // QuestionReference together with the chosen answer index, and the returned contract
            // is mapped back to a QuestionAnswer.
            var request = new RestRequest(CreateTestUrl(tenant, $"{testCode}/answers/{qid}"), HttpMethod.Put);
            request.AddBody(new QuestionAnswerContract { QuestionReference = qid, Answer = answer});
            
            var response = await ExecuteRequestToProtectedUrl<QuestionAnswerContract>(request).ConfigureAwait(false);

            return response.Data.AsModel();
        }

        public async Task<IEnumerable<QuestionAnswer>> GetAnswers(Tenant tenant, string testCode)
        {
            var request = new RestRequest(CreateTestUrl(tenant, $"{testCode}/answers"), HttpMethod.Get);

            var response = await ExecuteRequestToProtectedUrl<List<QuestionAnswerContract>>(request).ConfigureAwait(false);

            return response.Data.Select(x => x.AsModel()).ToArray();
        }

        public async Task TagQuestion(Tenant tenant, string question, bool isTagged)
        {
            // One URL serves both states: PUT sets the tag and DELETE removes it.
            var request = new RestRequest(CreateQuestionsUrl(tenant, $"{question}/tag"), 
                isTagged ? HttpMethod.Put : HttpMethod.Delete);
            await ExecuteRequestToProtectedUrl(request).ConfigureAwait(false);
        }

        public async Task DeleteTestResults(Tenant tenant, string testcode)
        {
            // Deletes at the test's own URL with no body; the overload below sends a token as the
            // body.
            var request = new RestRequest(CreateTestUrl(tenant, testcode), HttpMethod.Delete);
            await ExecuteRequestToProtectedUrl(request).ConfigureAwait(false);
        }

        public async Task DeleteTestResults(Tenant tenant, string testCode, string token)
        {
            var request = new RestRequest(CreateTestUrl(tenant, testCode), HttpMethod.Delete);
            // The token string is the whole body of the DELETE request.
            request.AddBody(token);
            await ExecuteRequestToProtectedUrl(request).ConfigureAwait(false);
        }

        public async Task DeleteTest(Tenant tenant, string memberId, string testCode)
        {
            // Gives ".../api/users/{memberId}/tests/personal/{testCode}".
            var request = new RestRequest(CreateUserUri(tenant, memberId, $"tests/personal/{testCode}"), HttpMethod.Delete);
            await ExecuteRequestToProtectedUrl(request).ConfigureAwait(false);
        }

        public async Task<Question> LoadQuestion(Tenant tenant, string qRef, System.Threading.CancellationToken ct)
        {
            // No method is given, so the request uses RestRequest's default method. The caller's
            // cancellation token is passed through, unlike the other calls in this class.
            var request = new RestRequest(CreateQuestionsUrl(tenant, qRef));

            var response = await ExecuteRequestToProtectedUrl<QuestionContract>(request, ct).ConfigureAwait(false);

            return response.Data.AsQuestion();
        }

        public async Task<UserTest> StartTestByLink(string url)
        {
            // The link is used as given, not combined with any tenant URL.
            var request = new RestRequest(url, HttpMethod.Post);
            
            var response = await ExecuteRequestToProtectedUrl<TestContract>(request).ConfigureAwait(false);

            return AsUserTest(response, response.Data);
        }

        /// <summary>
        /// The trailing slash in "api/tests/" matters. Under RFC 3986 resolution, "T1/answers" is
        /// appended to give ".../api/tests/T1/answers", whereas without the slash "tests" would be
        /// replaced. A relative part starting with "/" would resolve from the host root instead.
        /// </summary>
        private static Uri CreateTestUrl(Tenant tenant, string relativeUrl)
        {
            return new Uri(new Uri(tenant.Url("api/tests/")), relativeUrl);
        }

        private static Uri CreateQuestionsUrl(Tenant tenant, string relativeUrl)
        {
            return new Uri(new Uri(tenant.Url("api/questions/")), relativeUrl);
        }

        private static Uri CreateUserUri(Tenant tenant, string memberId, string relativeUrl)
        {
            // The member id and relative part are joined with "/" under ".../api/users/", so the
            // same trailing-slash rule as CreateTestUrl applies.
            return new Uri(new Uri(tenant.Url("api/users/")), $"{memberId}/{relativeUrl}");
        }

        private static UserTest AsUserTest(IRestResponse response, TestContract contract)
        {
            // The clock difference is computed from the server time read off this response, so it
            // reflects the moment of this call. Questions and Answers are mapped into arrays, and
            // each contract element goes through its own converter.
            return new UserTest
            {
                ClientServerTimeDifference = TimeHelpers.CalculateClientServerTimeDifference(response.GetServerTimeFromResponse()),
                Test = contract.AsTest(),
                Questions = contract.Questions.Select(x => x.AsQuestion()).ToArray(),
                Answers = contract.Answers.Select(x => x.AsModel()).ToArray()
            };
        }
    }
}
