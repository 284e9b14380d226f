/*
 * Inclusive is 1 and Exclusive is implicitly 2, so the default value 0 matches neither.
 */
namespace Nornetix.Core.Data.Common.Lookup
{
    public enum SelectionAllOptionType
    {
        Inclusive = 1,
        Exclusive,
    }
}
