/*
 * Comment sort orders numbered from 1, so 0 matches neither Old nor Recent.
 */
namespace Nornetix.Core.DataContracts.Comments
{
    public enum SortMode
    {
        Old = 1,
        Recent = 2
    }
}
