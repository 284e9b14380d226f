/*
 * Article sort orders numbered 0 to 5, with Evidence as the default value 0.
 */
namespace Nornetix.Core.Data.Articles
{
    public enum SortMode
    {
        Evidence = 0,
        L1L2 = 1,
        Loe = 2,
        Date = 3,
        Popularity = 4,
        Relevance = 5
    }
}
