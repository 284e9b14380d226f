/*
 * Enumerates program states and activity kinds.
 */
using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.BusinessLogic.Comments;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public enum CmePoclProgramState
    {
        NotStarted = 0,
        Started    = 1,
        Finished   = 2
    }

    public enum CmePoclActivityEnum
    {
        /// <summary>
        /// EvidenceVoted is 0, so an unset CmePoclActivityEnum reads as EvidenceVoted.
        /// </summary>
        EvidenceVoted       = 0,
        CommentWithEvidence = 1,
        CaseVoteWithEvidence= 2,
        CaseVoted           = 3
    }
}
