/*
 * Pairs an article's evidence footprint with the user's vote state.
 */
using Nornetix.Core.BusinessLogic.Evidence;

namespace Nornetix.Core.Data.Articles;

public class ArticleEvidence
{
	public EvidenceFootprint Footprint { get; set; }
	public EvidenceUserVoteState VoteState { get; set; }
}
