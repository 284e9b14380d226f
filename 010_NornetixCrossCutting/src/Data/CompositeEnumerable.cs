/*
 * Collects items into one list that callers build up through chained calls, since every mutator
 * returns the same instance, and enumeration walks that list in insertion order. Toggle flips an
 * item's membership, either by the list's default equality or by a supplied comparison.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.CrossCutting.Data
{
    public class CompositeEnumerable<T> : IEnumerable<T>
    {
        private readonly List<T> results = new List<T>();

        public CompositeEnumerable<T> Add(T item)
        {
            results.Add(item);

            return this;
        }

        /// <summary>
        /// A null sequence is ignored rather than thrown on, so optional collections can be chained
        /// in without checks.
        /// </summary>
        public CompositeEnumerable<T> Add(IEnumerable<T> bunch)
        {
            if (bunch == null)
            {
                return this;
            }

            results.AddRange(bunch);

            return this;
        }

        public CompositeEnumerable<T> RemoveAt(int index)
        {
            results.RemoveAt(index);
            return this;
        }

        /// <summary>
        /// Remove deletes only the first match, so if duplicates were added through Add, one toggle
        /// leaves the others in place.
        /// </summary>
        public CompositeEnumerable<T> Toggle(T item)
        {
            if (results.Contains(item))
            {
                results.Remove(item);
            }
            else
            {
                results.Add(item);
            }

            return this;
        }

        /// <summary>
        /// Every entry matching the comparison is removed: with [a, a2] both equal to b under the
        /// comparison, Toggle(b) removes both and adds nothing.
        /// </summary>
        public CompositeEnumerable<T> Toggle(T item, Func<T, T, bool> equality)
        {
            if (results.Any(x => equality(x, item)))
            {
                results.RemoveAll(x => equality(item, x));
            }
            else
            {
                results.Add(item);
            }

            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The iterator reads the live list, so changing it while an enumeration is in progress
        /// makes List's enumerator throw.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            foreach (T item in results)
            {
                yield return item;
            }
        }
    }
}
