/*
 * Splits a source sequence into consecutive groups of groupSize items, in source order, with a
 * shorter final group for any remainder. Example: seven items with size 3 give groups of 3, 3 and
 * 1. Each group is a new array, and the source is walked again on every enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.CrossCutting.Data
{
    public class SplittedEnumerable<T> : IEnumerable<IEnumerable<T>>
    {
        private readonly IEnumerable<T> source;
        private readonly int groupSize;

        public SplittedEnumerable(IEnumerable<T> source, int groupSize)
        {
            this.source = source;
            this.groupSize = groupSize;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IEnumerable<T>> GetEnumerator()
        {
            List<T> result = new List<T>();
            foreach (T item in source)
            {
                result.Add(item);

                // A groupSize of zero or less never equals the count, so all items come out as one
                // final group.
                if (result.Count == groupSize)
                {
                    // A copy is yielded so clearing result for the next group does not empty
                    // groups already handed out.
                    yield return result.ToArray();
                    result.Clear();
                }
            }

            if (result.Any())
            {
                yield return result.ToArray();
            }
        }
    }
}
