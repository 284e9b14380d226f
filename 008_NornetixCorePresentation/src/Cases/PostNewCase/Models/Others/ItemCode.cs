/*
 * Reads a numeric id from the characters after a code's first character: "P42" gives 42 and "Px"
 * gives null.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;

public struct ItemCode
{
    private readonly string _code;

    public ItemCode(string code)
    {
        _code = code;
    }

    public int? Id =>
        int.TryParse(_code.Substring(1), out var codeResult) ? codeResult : null;
}
