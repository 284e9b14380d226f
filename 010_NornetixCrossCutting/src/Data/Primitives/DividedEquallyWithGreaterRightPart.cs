/*
 * Splits a number into left and right halves that together add back to it, with an odd remainder
 * going to the right: 7 gives 3 and 4, and 8 gives 4 and 4. Deconstruct allows var (l, r) = ...
 * unpacking.
 */
namespace Nornetix.CrossCutting.Data.Primitives;

public class DividedEquallyWithGreaterRightPart : IDividedRange
{
    public DividedEquallyWithGreaterRightPart(int number)
    {
        if(number % 2 == 1)
        {
            LeftPart = number / 2;
            RightPart = (number / 2) + 1;
        }
        else
        {
            LeftPart = number / 2;
            RightPart = number / 2;
        }
    }

    public int LeftPart { get; }
    public int RightPart { get; }

    public void Deconstruct(out int left, out int right)
    {
        left = LeftPart;
        right = RightPart;
    }
}
