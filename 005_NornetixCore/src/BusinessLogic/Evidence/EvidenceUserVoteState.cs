namespace Nornetix.Core.BusinessLogic.Evidence
{
    /// <summary>
    /// Explicit values 0 to 7; stored or compared numbers depend on them staying fixed.
    /// </summary>
    public enum EvidenceUserVoteState
    {
        NotVote = 0,
        NotVoteHasCme = 1,
        VoteLessNeeded = 2,
        VoteOk = 3,
        CanVote = 4,
        IsCase = 5,
        IsEfootprint = 6,
        EfootprtintWithValue = 7
    }
}
