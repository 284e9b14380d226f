/*
 * Turns the target row or column indexes of a content breakdown into runs of adjacent indexes,
 * each given as a start and a count, by passing BreakdownFilter's target index sequence through
 * Compact.
 */
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Presentation.Articles
{
    public class Breakdown
    {
        public static IList<(int start, int count)> GetRowOutlines(ContentBreakdown data)
        {
            return Compact(BreakdownFilter.GetTargetRows(data));
        }

        public static IList<(int start, int count)> GetColumnOutlines(ContentBreakdown data)
        {
            return Compact(BreakdownFilter.GetTargetColumns(data));
        }

        /// <summary>
        /// Duplicates are removed and the indexes sorted before merging, so {5, 1, 2, 2, 3} gives
        /// (1, 3) and (5, 1); no indexes give an empty array.
        /// </summary>
        static IList<(int start, int count)> Compact(IEnumerable<int> indexes)
        {
            var sorted = indexes.Distinct().OrderBy(index => index).ToArray();
            if (sorted.Length == 0)
            {
                return new (int, int)[0];
            }

            var start = sorted[0];
            var count = 1;
            var result = new List<(int start, int count)>();
            for (var i = 1; i < sorted.Length; i++)
            {
                if (sorted[i] - sorted[i - 1] == 1)
                {
                    count
                        += 1;
                }
                else
                {
                    result.Add((start, count));
                    start = sorted[i];
                    count = 1;
                }
            }

            result.Add((start, count));
            return result.ToArray();
        }
    }
}
