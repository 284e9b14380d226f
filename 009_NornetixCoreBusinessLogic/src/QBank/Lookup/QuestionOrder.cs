/*
 * Lists the question ordering modes; Default, with the value 0, is the enum default.
 */
namespace Nornetix.Core.BusinessLogic.QBank.Lookup
{
    public enum QuestionOrder : int
    {
        Default = 0,

        RandomPerUser = 1,

        BySpeciality = 2
    }
}
