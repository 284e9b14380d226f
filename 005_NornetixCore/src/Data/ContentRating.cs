/*
 * Pairs a floating-point score with an integer vote count.
 */
namespace Nornetix.Core.Data
{
    public class ContentRating
    {
        public double Score { get; set; }

        public int VotesCount { get; set; }
    }
}
