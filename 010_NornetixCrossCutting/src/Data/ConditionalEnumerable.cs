/*
 * Yields the items produced by delegates, skipping any delegate that returns null, so the elements
 * are decided again on each enumeration. The extension methods build the inputs: Always returns a
 * fixed item, If chooses between the item and a fallback by a condition, and When wraps the item
 * into a Resolvable for ConditionalEnumerableV2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.CrossCutting.Data
{
    public class ConditionalEnumerable<T> : IEnumerable<T>
        where T : class
    {
        private readonly List<Func<T>> items;

        /// <summary>
        /// The delegates are copied into a list, so later changes to a passed-in array are not
        /// seen.
        /// </summary>
        public ConditionalEnumerable(params Func<T>[] items)
        {
            this.items = items.ToList();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (Func<T> item in items)
            {
                // Each delegate runs again per enumeration, so conditions see the current state.
                T value = item();
                if (value != null)
                {
                    yield return value;
                }
            }
        }
    }

    public static class ConditionalEnumerableExtensions
    {
        public static Func<T> Always<T>(this T item)
            where T : class
        {
            return () => item;
        }

        /// <summary>
        /// With no fallback, a false condition yields null, which ConditionalEnumerable then drops.
        /// </summary>
        public static Func<T> If<T>(this T item, Func<bool> condition, T fallback = null)
            where T : class
        {
            return () => condition() ? item : fallback;
        }

        public static Resolvable<T> When<T>(this T item, Func<bool> condition)
        {
            return new Resolvable<T>(item, condition);
        }
    }
}
