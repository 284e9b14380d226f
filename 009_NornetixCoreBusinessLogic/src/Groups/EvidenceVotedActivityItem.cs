/*
 * Describes an evidence-vote activity, tagged EvidenceVoted by its constructor, holding the
 * evidence post.
 */
using Nornetix.Core.BusinessLogic.Evidence;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class EvidenceVotedActivityItem : PoclActivityItem
    {
        public EvidenceVotedActivityItem() : base(CmePoclActivityEnum.EvidenceVoted)
        {
        }

        public PostItem Evidence { get; set; }
    }
}
