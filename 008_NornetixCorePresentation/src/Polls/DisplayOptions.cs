/*
 * Pairs an evidence display mode with a sort mode in one settable options object.
 */
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Articles;

namespace Nornetix.Core.Presentation.Polls
{
    public class DisplayOptions
    {
        public EvidenceDisplayMode Mode { get; set; }

        public SortMode Sorting { get; set; }
    }
}
