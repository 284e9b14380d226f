/*
 * Reads and writes a user's work on single questions: it fetches and submits the user's response,
 * lists questions from a ready URL with TakeOptions, and posts the time spent. Each call goes
 * through the injected IClient. The two response methods return the UserResponseSummary from the
 * response Data.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Qbank;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Http.Misc;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.Http.Resources
{
    public class QuestionsResource
    {
        private readonly IClient client;

        public QuestionsResource(IClient client)
        {
            this.client = client;
        }

        public async Task<UserResponseSummary> GetResponse(string tenant, string qid, CancellationToken ct)
        {
            var request = new RestRequest("{tenant}/api/questions/{qid}/response", HttpMethod.Get)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("qid", qid);
            // The request runs with CancellationToken.None, so cancelling ct has no effect on it.
            var result = await client.ExecuteRequestToProtectedUrl<UserResponseSummary>(request, CancellationToken.None).ConfigureAwait(false);
            return result.Data;
        }

        /// <summary>
        /// Takes no token at all. The PUT body is an anonymous object whose properties are named
        /// answer and typed, after the parameter names.
        /// </summary>
        public async Task<UserResponseSummary> SubmitResponse(string tenant, string qid, int answer, bool typed)
        {
            var request = new RestRequest("{tenant}/api/questions/{qid}/response", HttpMethod.Put)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("qid", qid)
                .AddBody(new
                {
                    answer,
                    typed
                });
            var result = await client.ExecuteRequestToProtectedUrl<UserResponseSummary>(request, CancellationToken.None).ConfigureAwait(false);
            return result.Data;
        }

        public async Task<TakeResult<QuestionListItem>> List(string url, TakeOptions options, CancellationToken ct)
        {
            // No HttpMethod is given here, unlike most requests in these resources, so the
            // RestRequest constructor's default method applies.
            var request = new RestRequest(url)
                .AddTakeOptions(options);
            var result = await client.ExecuteRequestToProtectedUrl<TakeResult<QuestionListItem>>(request, ct).ConfigureAwait(false);
            return result.Data;
        }

        /// <summary>
        /// Not async: the client's task is returned directly, so the caller awaits the send itself.
        /// The time array travels wrapped in QuestionTimeLogUpdate.TimeSpent.
        /// </summary>
        public Task LogTime(string tenant, string qid, TimeInterval[] time, CancellationToken ct)
        {
            var request = new RestRequest("{tenant}/api/questions/{qid}/timelog", HttpMethod.Post)
                .AddUrlSegment("tenant", tenant)
                .AddUrlSegment("qid", qid)
                .AddBody(new QuestionTimeLogUpdate { TimeSpent = time });
            return client.ExecuteRequestToProtectedUrl(request, ct);
        }
    }
}
