/*
 * Yields each integer from a start to an end value, both inclusive, in ascending order; when built
 * from a range, open ends are narrowed by one so both bounds become inclusive. A start greater
 * than the end gives an empty sequence.
 */
using System.Collections;
using System.Collections.Generic;
using Nornetix.CrossCutting.Data.RangeModels;

namespace Nornetix.CrossCutting.Data
{
    public class IntEnumerable : IEnumerable<int>
    {
        private readonly int from;
        private readonly int to;

        public IntEnumerable(int from, int to)
        {
            this.from = from;
            this.to = to;
        }

        public IntEnumerable(IIntRange range)
        {
            // Example: Left 2 open and Right 5 closed give from 3 and to 5, yielding 3, 4 and 5.
            from = range.IncludeLeft ? range.Left : range.Left + 1;
            to = range.IncludeRight ? range.Right : range.Right - 1;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<int> GetEnumerator()
        {
            for (int i = from; i <= to; i++)
            {
                yield return i;
            }
        }
    }
}
