/*
 * Parses the text again each time Int is read. It returns the fallback, 0 unless one is given,
 * when IsNullOrWhiteSpaceString flags the text or int.TryParse rejects it, such as "12a" or a
 * number beyond int range.
 */
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.CrossCutting.Data.Primitives;

public class IntFromString : IInt
{
    private readonly string value;
    private readonly int fallback;

    public IntFromString(string value, int fallback = 0)
    {
        this.value = value;
        this.fallback = fallback;
    }

    public int Int
    {
        get
        {
            if(value.IsNullOrWhiteSpaceString())
            {
                return fallback;
            }
            if(int.TryParse(value, out int val))
            {
                return val;
            }
            return fallback;
        }
    }
}
