/*
 * Holds a grid of entries, each with a target count, a count and a progress value, plus level and
 * evidence-type lists and overall target figures. The grid's first dimension is walked as rows and
 * its second is addressed by type index. The two methods each sum one column of that grid.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.Evidence;

namespace Nornetix.Core.Data.Common
{
    public class ContentBreakdown
    {
        public class Entry
        {
            public int TargetCount { get; set; }
            public int Count { get; set; }
            public int Progress { get; set; }
        }
        public Entry[,] Items { get; set; }
        public List<Level> Levels { get; } = new List<Level>();
        public List<EvidenceType> Types { get; set; } = new List<EvidenceType>();
        
        public int TargetCount { get; set; }
        public int TargetProgress { get; set; }
        public List<int> TargetLevels { get; } = new List<int>();
        public List<int> TargetTypes { get; } = new List<int>();
        public int Count { get; set; }

        public int GetTotalByTypeIndex(int typeIndex)
        {
            var total = 0;

            // If Items is null, comparing with the null length is false, so the loop never runs
            // and 0 is returned. Null cells add 0, so counts 3, null and 4 give 7. A typeIndex
            // outside the second dimension throws.
            for (var i = 0; i < Items?.GetLength(0); i++)
                total += Items[i, typeIndex]?.Count ?? 0;

            return total;
        }

        public int GetTargetTotalByTypeIndex(int typeIndex)
        {
            var total = 0;

            for (var i = 0; i < Items?.GetLength(0); i++)
                total += Items[i, typeIndex]?.TargetCount ?? 0;

            return total;
        }
    }
}
