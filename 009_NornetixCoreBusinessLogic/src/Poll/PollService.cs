/*
 * Forwards poll calls to IPollHttpService and always passes Tenant.Current as read at call time.
 * Overloads without a token use CancellationToken.None. Polls are fetched either by parent id and
 * type, which returns a PollsView, or by string id. Vote and AddVoteEvidence build a
 * VotingRequest, send it, and call App.Session.PassPeak.Sync() only after the server call returns.
 * If that call throws, no sync happens.
 */
using Nornetix.Core.BusinessLogic.Polls;
using Nornetix.Core.Data.Common;
namespace Nornetix.Core.BusinessLogic.Poll;

public class PollService : IPollService
{
    private readonly IPollHttpService _service;

    public PollService(IPollHttpService service) => _service = service;

    public Task<PollsView> GetPoll(int parentId, ItemType parentType) =>
        GetPoll(parentId, parentType, CancellationToken.None);

    public async Task<PollsView> GetPoll(int parentId, ItemType parentType, CancellationToken ct) =>
        await _service.GetPoll(Tenant.Current, parentId, parentType, ct);

    public Task<PollsView> SavePollsAnswers(IEnumerable<PollAnswer> answer) =>
        SavePollsAnswers(answer, CancellationToken.None);

    public async Task<PollsView> SavePollsAnswers(IEnumerable<PollAnswer> answer, CancellationToken ct) =>
        await _service.SavePollsAnswers(Tenant.Current, answer, ct);

    public Task<Data.Polls.PollItem> GetPoll(string id) => GetPoll(id, CancellationToken.None);

    public Task<Data.Polls.PollItem> GetPoll(string id, CancellationToken ct) =>
        _service.GetPoll(Tenant.Current, id, ct);

    public async Task<Data.Polls.Voting> Vote(string id, int option, IEnumerable<string> references)
    {
        // ToArray enumerates the references once, before any network call.
        var referencesArray = references.ToArray();

        var request = new VotingRequest
        {
            OptionId = option,
            References = referencesArray
        };

        var result = await _service.Vote(Tenant.Current, id, request, CancellationToken.None);

        App.Session.PassPeak.Sync();

        return result;
    }

    /// <summary>
    /// Against defaults to false, which matches Vote, since Vote never sets it.
    /// </summary>
    public async Task<Data.Polls.Voting> AddVoteEvidence(string id, int option, IEnumerable<string> references,
        bool against = false)
    {
        var request = new VotingRequest
        {
            OptionId = option,
            References = references.ToArray(),
            Against = against
        };

        var result = await _service.AddVoteEvidence(Tenant.Current, id, request, CancellationToken.None);

        App.Session.PassPeak.Sync();

        return result;
    }
}
