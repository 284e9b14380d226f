namespace Nornetix.CrossCutting.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Every declared value of the enum, as shorts.
        /// </summary>
        public static short[] ToShortArray<T>() where T : struct, Enum => Enum.GetValues<T>().Select(x => Convert.ToInt16(x)).ToArray();

        /// <summary>
        /// Each single-bit value of the enum that is set in flags.
        /// </summary>
        public static IEnumerable<Enum> GetUniqueFlags(this Enum flags)
        {
            foreach (var value in Enum.GetValues(flags.GetType()).Cast<Enum>())
            {
                ulong bits = Convert.ToUInt64(value);
                if (bits != 0 && (bits & (bits - 1)) == 0 && flags.HasFlag(value))
                {
                    yield return value;
                }
            }
        }
    }
}
