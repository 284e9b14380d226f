/*
 * Two filter kinds, numbered from 1, so the default value zero names neither.
 */
namespace Nornetix.Core.Data.QBank.Lookup
{
    public enum FilterType
    {
        Selection = 1,

        Classification
    }
}
