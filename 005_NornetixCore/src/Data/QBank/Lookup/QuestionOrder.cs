/*
 * Question ordering choices numbered 0 to 2, with Default as 0.
 */
namespace Nornetix.Core.Data.QBank.Lookup
{
    public enum QuestionOrder
    {
        Default = 0,
        RandomPerUser = 1,
        BySpeciality = 2,
    }
}
