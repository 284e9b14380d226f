/*
 * Declares the poll operations without a Tenant; each read and each save has an overload with a
 * CancellationToken and one without.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Polls;

namespace Nornetix.Core.BusinessLogic.Poll
{
    public interface IPollService
    {
        Task<PollsView> GetPoll(int parentId, ItemType parentType);
        Task<PollsView> GetPoll(int parentId, ItemType parentType, CancellationToken ct);
        Task<PollsView> SavePollsAnswers(IEnumerable<PollAnswer> answer);
        Task<PollsView> SavePollsAnswers(IEnumerable<PollAnswer> answer, CancellationToken ct);
        Task<Data.Polls.PollItem> GetPoll(string id);
        Task<Data.Polls.PollItem> GetPoll(string id, CancellationToken ct);
        /// <summary>
        /// Vote and AddVoteEvidence take no CancellationToken; the option is an int and the
        /// references are a sequence of strings.
        /// </summary>
        Task<Voting> Vote(string id, int option, IEnumerable<string> references);
        /// <summary>
        /// The against flag is false when omitted.
        /// </summary>
        Task<Voting> AddVoteEvidence(string id, int option, IEnumerable<string> references, bool against = false);
    }
}
