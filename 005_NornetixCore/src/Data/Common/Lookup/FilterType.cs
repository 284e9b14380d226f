/*
 * Filter kinds numbered from 1, so Classification takes the implicit value 2.
 */
namespace Nornetix.Core.Data.Common.Lookup
{
    public enum FilterType
    {
        Selection = 1,
        Classification,
    }
}
