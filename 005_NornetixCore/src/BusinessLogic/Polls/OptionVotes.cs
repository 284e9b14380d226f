/*
 * Holds the vote tally for one option, with fractions per segment keyed by string and percentages
 * that return 0 when Total is zero.
 */
using Nornetix.Core.BusinessLogic.Efootprints;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Polls
{
    public class OptionVotes
    {
        public int OptionId { get; set; }

        public IDictionary<string, Fraction> SegmentFractions { get; } = new Dictionary<string, Fraction>();

        public int Count { get; set; }

        public int Total { get; set; }

        /// <summary>
        /// Integer division truncates before the float conversion: 1 of 3 gives 33, while
        /// PrecisePercentage gives about 33.33.
        /// </summary>
        public float Percentage => Total == 0 ? 0 : (Count * 100 / Total);

        public float PrecisePercentage => Total == 0 ? 0 : (float) Count * 100 / Total;


        public EFootprintPreview EFootprintPreview { get; set; }
    }
}
