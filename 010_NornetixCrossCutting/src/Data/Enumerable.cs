/*
 * Wraps a params array so separate values can be passed as an IEnumerable without building a
 * collection first. The array is kept by reference, so changes to a passed-in array show up on
 * later enumerations.
 */
using System.Collections;
using System.Collections.Generic;

namespace Nornetix.CrossCutting.Data
{
    public class Enumerable<T> : IEnumerable<T>
    {
        private readonly T[] items;

        public Enumerable(params T[] items)
        {
            this.items = items;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (var item in items)
            {
                yield return item;
            }
        }
    }
}
