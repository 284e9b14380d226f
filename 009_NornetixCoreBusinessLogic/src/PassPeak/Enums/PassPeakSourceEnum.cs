/*
 * Numbers the sources with negative values from -1 to -6; none of them is 0.
 */
namespace Nornetix.Core.BusinessLogic.PassPeak.Enums
{
    public enum PassPeakSourceEnum : int
    {
        PassPeak = -1,
        PassGroupCore = -2,
        StudyPlan = -3,
        UsersPersonalStudyPlan = -4,
        Recheck = -5,
        FirstRecheck = -6
    }
}
