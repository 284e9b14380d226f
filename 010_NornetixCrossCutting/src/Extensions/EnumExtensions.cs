namespace Nornetix.CrossCutting.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The text of the member's Description attribute, or its name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value) =>
            value.GetType().GetField(value.ToString())?.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)
                .Cast<System.ComponentModel.DescriptionAttribute>().FirstOrDefault()?.Description ?? value.ToString();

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

        /// <summary>
        /// The member's number as text (e.g. an impression's location).
        /// </summary>
        public static string IntStr(this Enum value) => Convert.ToInt64(value).ToString();
    }
}
