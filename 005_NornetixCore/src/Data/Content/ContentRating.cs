/*
 * Pairs an aggregate rating value with a single rating vote.
 */
namespace Nornetix.Core.Data.Content
{
    public class ContentRating
    {
        public RatingValue Value { get; set; }

        public RatingVote Vote { get; set; }
    }
}
