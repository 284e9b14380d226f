/*
 * Groups tests either by type or by time; ByType is the default value.
 */
namespace Nornetix.Core.Presentation.TestMaster
{
    public enum TestsGroupingType
    {
        ByType,
        ByTime
    }
}
