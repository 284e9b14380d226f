/*
 * Premium membership kinds, with Undefined as 0 and the tiers numbered 1 to 5.
 */
namespace Nornetix.Core.Data
{
    public enum PremiumMembershipTypeEnum
    {
        Undefined = 0,
        Pass = 1,
        Peak = 2,
        VirtualCurriculum = 3,
        Prime = 4,
        Pro = 5
    }
}
