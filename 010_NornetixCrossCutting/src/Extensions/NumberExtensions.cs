/*
 * Implicit conversions; int values beyond 2^24 in magnitude can round.
 */
namespace Nornetix.CrossCutting.Extensions
{
    public static class NumberExtensions
    {
        public static float ToFloat(this int value) => value;

        public static float ToFloat(this byte value) => value;
    }
}
