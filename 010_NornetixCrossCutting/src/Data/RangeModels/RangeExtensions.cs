/*
 * Applies integer intervals to numbers: In tests membership, MakeItIn clamps a value into the
 * interval, and EnumerateIntegers lists the integers inside it. Each string overload parses the
 * text with MathIntRange.Parse on every call and then defers to the IIntRange overload.
 */
namespace Nornetix.CrossCutting.Data.RangeModels
{
    public static class RangeExtensions
    {
        public static bool In(this int i, string range)
        {
            MathIntRange r = MathIntRange.Parse(range);
            return i.In(r);
        }

        public static bool In(this int i, IIntRange r)
        {
            // Both sides must hold; for example 5 is not in "(5, 10]" because an open left end
            // requires i > 5.
            bool left = r.IncludeLeft ? i >= r.Left : i > r.Left;
            bool right = r.IncludeRight ? i <= r.Right : i < r.Right;
            return left && right;
        }
        
        /// <summary>
        /// The int bounds are converted to float for the comparison, so 2.5 lies in "[2, 3]".
        /// </summary>
        public static bool In(this float i, IIntRange r)
        {
            bool left = r.IncludeLeft ? i >= r.Left : i > r.Left;
            bool right = r.IncludeRight ? i <= r.Right : i < r.Right;
            return left && right;
        }

        public static float MakeItIn(this float i, string range)
        {
            MathIntRange r = MathIntRange.Parse(range);
            return i.MakeItIn(r);
        }

        /// <summary>
        /// Checks run left end first, so a value below the left end returns the left bound even if
        /// the ends cross. An open end is replaced by a point just inside it: for "(0, 1)", -2
        /// becomes 0.0001 and 3 becomes 0.9999.
        /// </summary>
        public static float MakeItIn(this float f, IIntRange r)
        {
            if (r.IncludeLeft && f < r.Left)
            {
                return r.Left;
            }

            if (!r.IncludeLeft && f <= r.Left)
            {
                return r.Left + 0.0001f;
            }

            if (r.IncludeRight && f > r.Right)
            {
                return r.Right;
            }

            if (!r.IncludeRight && f >= r.Right)
            {
                return r.Right - 0.0001f;
            }

            return f;
        }

        public static int MakeItIn(this int f, string r)
        {
            MathIntRange range = MathIntRange.Parse(r);

            return f.MakeItIn(range);
        }

        /// <summary>
        /// The same steps for integers move an open end by one: with "(0, 10)", -4 becomes 1 and 12
        /// becomes 9, and a value already inside is returned unchanged.
        /// </summary>
        public static int MakeItIn(this int f, IIntRange r)
        {
            if (r.IncludeLeft && f < r.Left)
            {
                return r.Left;
            }

            if (!r.IncludeLeft && f <= r.Left)
            {
                return r.Left + 1;
            }

            if (r.IncludeRight && f > r.Right)
            {
                return r.Right;
            }

            if (!r.IncludeRight && f >= r.Right)
            {
                return r.Right - 1;
            }

            return f;
        }

        /// <summary>
        /// The returned sequence is lazy; integers are produced only as it is enumerated.
        /// </summary>
        public static IntEnumerable EnumerateIntegers(this IIntRange intRange)
        {
            return new IntEnumerable(intRange);
        }

        public static IntEnumerable EnumerateIntegers(this string intRange)
        {
            return new IntEnumerable(MathIntRange.Parse(intRange));
        }
    }
}
