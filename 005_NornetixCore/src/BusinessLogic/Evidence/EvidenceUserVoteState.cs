/*
 * Four vote states with explicit numbers 0 to 3, running from NotVote to VoteOk.
 */
namespace Nornetix.Core.BusinessLogic.Evidence
{
    public enum EvidenceUserVoteState
    {
        NotVote = 0,
        NotVoteHasCme = 1,
        VoteLessNeeded = 2,
        VoteOk = 3
    }
}
