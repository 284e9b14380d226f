/*
 * Defines two string constants, one for faculty and one for resident.
 */
namespace Nornetix.Core.BusinessLogic.Account;

public static class UserTraits
{
    public const string Faculty = "Faculty";

    public const string Resident = "Resident";
}
