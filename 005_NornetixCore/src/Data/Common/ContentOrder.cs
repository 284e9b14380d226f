/*
 * Content ordering choices, with Recent as the implicit default value 0.
 */
namespace Nornetix.Core.Data.Common
{
    public enum ContentOrder
    {
        Recent,
        Popular,
        Trending
    }
}
