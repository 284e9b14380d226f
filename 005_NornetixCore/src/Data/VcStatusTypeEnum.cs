/*
 * Status values numbered 1 to 3: active, expired or never purchased.
 */
namespace Nornetix.Core.Data
{
    public enum VcStatusTypeEnum
    {
        Active = 1,
        Expired = 2,
        NeverPurchased = 3,
    }
}
