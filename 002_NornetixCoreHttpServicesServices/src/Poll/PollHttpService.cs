/*
 * Calls the poll endpoints under a tenant's URL. Each method builds a RestRequest, sends it
 * through the base class's protected-URL execution, and returns the deserialized Data. The
 * endpoints cover reading polls by parent item or by id, saving poll answers, and casting or
 * updating a vote.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Poll;
using Nornetix.Core.BusinessLogic.Polls;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.HttpServices.Tools;
using RestSharp.Portable;

namespace Nornetix.Core.HttpServices.Services.Poll
{
    public class PollHttpService : BaseHttpService, IPollHttpService
    {
        public PollHttpService(IClient client) : base(client)
        {
        }

        public async Task<PollsView> GetPoll(Tenant tenant, int parentId, ItemType parentType, CancellationToken ct)
        {
            // AddUrlSegment fills the {parentType} and {parentId} placeholders by name, so the
            // names must match the braces in the template.
            var request = new RestRequest(tenant.Url("api/poll/{parentType}/{parentId}"), HttpMethod.Get)
                            .AddUrlSegment("parentId", parentId)
                            .AddUrlSegment("parentType", parentType);

            var response = await ExecuteRequestToProtectedUrl<PollsView>(request, ct);

            return response.Data;
        }

        public async Task<PollsView> SavePollsAnswers(Tenant tenant, IEnumerable<PollAnswer> answer, CancellationToken ct)
        {
            // The answers are turned into an array before they are added as the body, so the
            // serializer gets a concrete collection instead of a lazy enumerable.
            var request = new RestRequest(tenant.Url("api/poll/save"), HttpMethod.Post)
                .AddBody(answer.ToArray());

            var response = await ExecuteRequestToProtectedUrl<PollsView>(request, ct);

            return response.Data;
        }

        /// <summary>
        /// This overload is chosen by the string id. It returns a single PollItem instead of the
        /// PollsView for a parent item.
        /// </summary>
        public async Task<Data.Polls.PollItem> GetPoll(Tenant tenant, string id, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/poll/{id}"), HttpMethod.Get)
                            .AddUrlSegment("id", id);

            var response = await ExecuteRequestToProtectedUrl<Data.Polls.PollItem>(request, ct);

            return response.Data;
        }

        /// <summary>
        /// POST to the voting URL of the poll.
        /// </summary>
        public async Task<Data.Polls.Voting> Vote(Tenant tenant, string pollId, VotingRequest vote, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/poll/{id}/voting"), HttpMethod.Post)
                            .AddUrlSegment("id", pollId)
                            .AddBody(vote);

            var response = await ExecuteRequestToProtectedUrl<Data.Polls.Voting>(request, ct);

            return response.Data;
        }

        /// <summary>
        /// Same URL and body shape as Vote; only the HTTP method differs (PUT instead of POST).
        /// </summary>
        public async Task<Data.Polls.Voting> AddVoteEvidence(Tenant tenant, string pollId, VotingRequest vote, CancellationToken ct)
        {
            var request = new RestRequest(tenant.Url("api/poll/{id}/voting"), HttpMethod.Put)
                .AddUrlSegment("id", pollId)
                .AddBody(vote);

            var response = await ExecuteRequestToProtectedUrl<Data.Polls.Voting>(request, ct);

            return response.Data;
        }
    }
}
