/*
 * Records one whole-number score and the time it was created.
 */
using System;

namespace Nornetix.Core.Data.Content
{
    public class RatingVote
    {
        public int Score { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}
