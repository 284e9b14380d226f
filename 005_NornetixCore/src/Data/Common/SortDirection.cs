/*
 * Ascending or descending order, with Asc as the implicit default value 0.
 */
namespace Nornetix.Core.Data.Common
{
    public enum SortDirection
    {
        Asc,
        Desc
    }
}
