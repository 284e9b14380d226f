/*
 * Case status is numbered from 1, so 0 matches no status; the Gender enum beside it uses Undefined
 * for 0.
 */
namespace Nornetix.Core.Data.Cases.PostNewCase;

public enum CaseStatus
{
    Draft = 1,
    Submitted = 2,
    Posted = 3
}

public enum Gender
{
    Undefined = 0,
    Male = 1,
    Female = 2
}
