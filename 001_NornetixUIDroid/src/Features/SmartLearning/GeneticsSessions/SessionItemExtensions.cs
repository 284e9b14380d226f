/*
 * Gives a SessionItem a pager item id by widening its GetHashCode value to long.
 */
using Nornetix.Core.Presentation.SmartLearning.GeneticSessions;

namespace Nornetix.UI.Droid.Features.SmartLearning.GeneticsSessions
{
    public static class SessionItemExtensions
    {
        public static long GetPagerItemId(this SessionItem item)
        {
            return item.GetHashCode();
        }
    }
}
