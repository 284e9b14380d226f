/*
 * Every assignment is passed through MakeItIn against a range parsed once from text in the
 * constructor; the initial value 0 never goes through that check.
 */
using Nornetix.CrossCutting.Data.RangeModels;

namespace Nornetix.CrossCutting.Data.Primitives;

public class IntInRange : IInt
{
    private int i;
    private readonly MathIntRange r;

    public IntInRange(string range) => r = MathIntRange.Parse(range);

    public int Int
    {
        get { return i; }
        set { i = value.MakeItIn(r); }
    }
}
