/*
 * Group types with sparse numbers 1, 3 and 1000; no member has the value 2.
 */
namespace Nornetix.Core.Data.Groups
{
    public enum GroupType
    {
        StudyPlan = 1,
        Pass = 3,
        Event = 1000,
    }
}
