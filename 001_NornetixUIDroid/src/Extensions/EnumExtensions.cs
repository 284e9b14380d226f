using System;

namespace Nornetix.UI.Droid.Extensions
{
    /// <summary>
    /// An enum value as the text of its number (e.g. an impression's location).
    /// </summary>
    public static class EnumExtensions
    {
        public static string IntStr(this Enum value) => Convert.ToInt64(value).ToString();
    }
}
