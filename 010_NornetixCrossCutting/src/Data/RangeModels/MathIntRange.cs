/*
 * Describes an integer interval whose ends are separately open or closed, and parses it from
 * interval notation such as "[1, 5)" or "(-inf, 10]". Parse reads the bracket characters for
 * openness and the comma-separated text between them for the bounds, mapping "inf" and "-inf" to
 * int.MaxValue and int.MinValue.
 */
using System.Linq;

namespace Nornetix.CrossCutting.Data.RangeModels
{
    public class MathIntRange : IIntRange
    {
        public MathIntRange(int left, int right, bool includeLeft, bool includeRight)
        {
            IncludeLeft = includeLeft;
            IncludeRight = includeRight;
            Left = left;
            Right = right;
        }

        public bool IncludeLeft { get; }

        public bool IncludeRight { get; }

        public int Left { get; }

        public int Right { get; }

        /// <summary>
        /// The first and last characters are taken as brackets without checks; '[' or ']' marks a
        /// closed end and any other character an open one. Example: "(0, 3]" gives Left 0 excluded
        /// and Right 3 included.
        /// </summary>
        public static MathIntRange Parse(string value)
        {
            value = value.Trim();
            var top = value.First();
            var bottom = value.Last();

            var values = value.Substring(1, value.Length - 2)
                .Trim()
                .Split(',')
                .Select(x =>
                {
                    string trimmed = x.Trim();
                    if (trimmed == "-inf")
                    {
                        return int.MinValue;
                    }

                    if (trimmed == "inf")
                    {
                        return int.MaxValue;
                    }

                    // int.Parse throws on text that is not a number, and only the first two
                    // comma-separated parts are used.
                    return int.Parse(trimmed);
                })
                .ToArray();

            return new MathIntRange(values[0], values[1], top == '[', bottom == ']');
        }
    }
}
