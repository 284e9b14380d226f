/*
 * Evidence classifications with explicit numbers 1 to 6, so 0 matches none.
 */
namespace Nornetix.Core.Data.Evidence
{
    public enum EvidenceTypeEnum
    {
        Core = 1,
        Tested = 2,
        Other = 3,
        Essential = 4,
        Critical = 5,
        Community = 6,
    }
}
