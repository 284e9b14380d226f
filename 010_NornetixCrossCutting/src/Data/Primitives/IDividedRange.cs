/*
 * Contract for a range split into two integer parts, a left one and a right one.
 */
namespace Nornetix.CrossCutting.Data.Primitives
{
    public interface IDividedRange
    {
        int LeftPart { get; }
        int RightPart { get; }
    }
}
