/*
 * Group kinds numbered from 0, with Default as the zero value.
 */
namespace Nornetix.Core.Data.Groups;

public enum GroupKind
{
    Default = 0,
    PASS = 1,
    StudyPlan = 2,
    MemberDirectory = 3,
}
