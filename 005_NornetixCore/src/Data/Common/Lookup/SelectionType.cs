/*
 * Single or multiple selection, numbered from 1 so that 0 matches no member.
 */
namespace Nornetix.Core.Data.Common.Lookup
{
    public enum SelectionType
    {
        Single = 1,
        Multiple
    }
}
