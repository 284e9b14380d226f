/*
 * Defines bit flags for question parts: each member is one bit, All combines the four bits to 15,
 * and None is 0.
 */
namespace Nornetix.Core.BusinessLogic.QBank
{
    [Flags]
    public enum QuestionScope : int
    {
        None = 0,

        Body = 0b0000_0001,

        Response = 0b0000_0010,

        Distribution = 0b0000_0100,

        Links = 0b0000_1000,

        All = Body | Response | Distribution | Links
    }
}
