/*
 * Declares the tenant-scoped poll calls with cancellation: loading polls by parent id and type or
 * by string id, saving answers, and voting or adding vote evidence.
 */
using Nornetix.Core.BusinessLogic.Polls;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Polls;

namespace Nornetix.Core.BusinessLogic.Poll
{
    public interface IPollHttpService
    {
        /// <summary>
        /// The int overload returns a PollsView for a parent item, and the string overload returns
        /// a single PollItem.
        /// </summary>
        Task<PollsView> GetPoll(Tenant tenant, int parentId, ItemType parentType, CancellationToken ct);

        Task<PollsView> SavePollsAnswers(Tenant tenant, IEnumerable<PollAnswer> answer, CancellationToken ct);

        Task<Data.Polls.PollItem> GetPoll(Tenant tenant, string id, CancellationToken ct);

        Task<Data.Polls.Voting> Vote(Tenant tenant, string pollId, VotingRequest vote, CancellationToken ct);

        Task<Data.Polls.Voting> AddVoteEvidence(Tenant tenant, string pollId, VotingRequest vote, CancellationToken ct);
    }
}
