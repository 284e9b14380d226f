/*
 * Evidence figures for an article: two double scores and a vote count.
 */
namespace Nornetix.Core.Data.Articles;

public class EvidenceFootprint
{
	public double Loe { get; set; }
	public double EvidenceValue { get; set; }
	public int VotesCount { get; set; }
}
