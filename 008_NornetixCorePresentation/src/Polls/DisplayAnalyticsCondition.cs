/*
 * Holds when the current user chose this option or the option's PrecisePercentage is above 10;
 * exactly 10 alone does not satisfy it.
 */
using Nornetix.Core.Data.Polls;
using Nornetix.CrossCutting.Data.Primitives;

namespace Nornetix.Core.Presentation.Polls
{
    public class DisplayAnalyticsCondition : ICondition
    {
        private readonly OptionVotes votes;

        public DisplayAnalyticsCondition(OptionVotes votes)
        {
            this.votes = votes;
        }

        public bool IsSatisfied => votes.IsCurrentUserChoice || votes.PrecisePercentage > 10;
    }
}
