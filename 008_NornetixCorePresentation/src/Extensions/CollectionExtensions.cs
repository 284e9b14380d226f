/*
 * Supplies small collection helpers: removing a set of items from any IList, flipping an item's
 * membership in a set, and averaging floats with a zero fallback for empty input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.Presentation.Extensions
{
    public static class CollectionExtensions
    {
        public static void RemoveRange<T>(this IList<T> iList, IEnumerable<T> itemsToRemove)
        {
            // Builds a HashSet so each membership test is constant time; duplicates collapse, and
            // a null itemsToRemove throws.
            var items = new HashSet<T>(itemsToRemove);

            if (iList is List<T> list)
            {
                list.RemoveAll(items.Contains);
            }
            else
            {
                var itemsRemaining = iList.Count;

                var i = 0;
                // After a removal, later elements shift down, so i stays put; e.g. removing b from
                // [a,b,b,c] checks index 1 twice and leaves [a,c].
                while (i < itemsRemaining)
                {
                    if (items.Contains(iList[i]))
                    {
                        iList.RemoveAt(i);
                        itemsRemaining--;
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the item when absent and removes it when present; returns whether it is in the set
        /// afterwards.
        /// </summary>
        public static bool Toggle<T>(this ISet<T> set, T item)
        {
            if (set.Remove(item))
            {
                return false;
            }

            set.Add(item);
            return true;
        }

        /// <summary>
        /// The mean, or 0 for an empty sequence.
        /// </summary>
        public static float AverageOrDefault(this IEnumerable<float> values)
        {
            // Materializing once means the source is enumerated a single time, and Average would
            // throw on an empty list.
            var list = values.ToList();
            return list.Count == 0 ? 0 : list.Average();
        }
    }
}
