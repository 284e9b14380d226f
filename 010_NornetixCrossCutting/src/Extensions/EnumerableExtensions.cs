using System;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.CrossCutting.Extensions
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> self, Action<T> action)
        {
            foreach (var item in self)
            {
                action(item);
            }
        }

        /// <summary>
        /// Pairs each item with its zero-based position.
        /// </summary>
        public static IEnumerable<(T, int)> Indexed<T>(this IEnumerable<T> self) => self.Select((x, i) => (x, i));

        /// <summary>
        /// Whether the items number at least count; enumeration stops once count is reached.
        /// </summary>
        public static bool HasCountGreaterThanOrEqualTo<T>(this IEnumerable<T> self, int count) => count <= 0 || self.Skip(count - 1).Any();

        /// <summary>
        /// The position of the first item that matches, or null when none does.
        /// </summary>
        public static int? IndexOfOrDefault<T>(this IEnumerable<T> self, Func<T, bool> predicate)
        {
            var index = 0;
            foreach (var item in self)
            {
                if (predicate(item))
                {
                    return index;
                }

                index++;
            }

            return null;
        }

        /// <summary>
        /// The sequence itself, or an empty one when it is null.
        /// </summary>
        public static IEnumerable<T> SelfOrEmpty<T>(this IEnumerable<T>? self) => self ?? Enumerable.Empty<T>();

        /// <summary>
        /// Joins every item with the separator; a null item gives an empty part.
        /// </summary>
        public static string JoinStringsWithoutSkipping<T>(this IEnumerable<T> self, string separator) => string.Join(separator, self);

        /// <summary>
        /// Formats the items as "[a, b, c]".
        /// </summary>
        public static string ToFormattedString<T>(this IEnumerable<T> self) => $"[{string.Join(", ", self)}]";

        /// <summary>
        /// Whether index falls outside the items' positions.
        /// </summary>
        public static bool IsOutOfRange<T>(int index, IEnumerable<T> items) => index < 0 || index >= items.Count();

        /// <summary>
        /// A new list of the items with item added at the end; the items themselves stay as they are.
        /// </summary>
        public static List<T> And<T>(this IEnumerable<T>? self, T item) => self.SelfOrEmpty().Append(item).ToList();

        /// <summary>
        /// The items last to first; the items themselves stay as they are.
        /// </summary>
        public static IEnumerable<T> InReverse<T>(this IEnumerable<T> self) => self.Reverse();
    }
}
