/*
 * Comment reference kinds with Null at -1 and All at 0, so the default value of the enum means
 * All.
 */
namespace Nornetix.Core.DataContracts.Comments
{
    public enum ReferenceTypes
    {
        Null = - 1,
        All = 0,
        CasesAndPolls = 1,
        Evidences = 2,
        Videos = 3,
        Questions = 4,
        Twitter = 5,
        LinkedIn = 6,
        Facebook = 7,
        Instagram = 8,
        Announcements = 9
    }
}
