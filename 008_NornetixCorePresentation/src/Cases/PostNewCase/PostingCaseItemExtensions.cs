/*
 * Decides whether two items are the same record: equal ids when both have one, otherwise the same
 * object reference.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public static class PostingCaseItemExtensions
    {
        public static bool RelatesTo<T>(this T x, T y, Func<T, int?> getId)
        {
            if (!getId(x).HasValue || !getId(y).HasValue)
            {
                return (object)x == (object)y;
            }

            return getId(x).Value == getId(y).Value;
        }
    }
}
