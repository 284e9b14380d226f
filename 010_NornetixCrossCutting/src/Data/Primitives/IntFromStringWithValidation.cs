using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.CrossCutting.Data.Primitives;

public class IntFromStringWithValidation : IInt
{
    private readonly string value;
    public IntFromStringWithValidation(string value) { this.value = value; }

    public int Int
    {
        get
        {
            // Int throws RalvatiaException whenever IsInt is false, so callers check IsInt first
            // to avoid it.
            if (IsInt) { return int.Parse(value); }
            throw new RalvatiaException("Cannot convert '" + value + "' to Int32.");
        }
    }
    public bool IsInt { get { return false == value.IsNullOrWhiteSpaceString() && int.TryParse(value, out int i); } }
}
