/*
 * Two kinds of all option, numbered from 1, so default zero names neither.
 */
namespace Nornetix.Core.Data.QBank.Lookup
{
    public enum SelectionAllOptionType
    {
        Inclusive = 1,

        Exclusive
    }
}
