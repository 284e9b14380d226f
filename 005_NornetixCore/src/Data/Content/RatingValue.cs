/*
 * Carries a fractional score alongside an integer count of votes.
 */
namespace Nornetix.Core.Data.Content
{
    public class RatingValue
    {
        public double Score { get; set; }
        public int VotesCount { get; set; }
    }
}
