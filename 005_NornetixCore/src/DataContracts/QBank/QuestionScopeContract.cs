/*
 * Bit flags for parts of a question; All combines the four bits 1, 2, 4 and 8 into 15.
 */
namespace Nornetix.Core.DataContracts.QBank;

[Flags]
public enum QuestionScopeContract
{
    None = 0,
    Body = 1,
    Response = 2,
    Distribution = 4,
    Links = 8,
    All = Body + Response + Distribution + Links
}
