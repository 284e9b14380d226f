using System;

namespace Nornetix.CrossCutting.Extensions
{
    public static class NumberExtensions
    {
        public static TimeSpan Seconds(this int seconds) => TimeSpan.FromSeconds(seconds);

        public static float ToFloat(this int value) => value;

        public static float ToFloat(this byte value) => value;
    }
}
