/*
 * Extension methods that pass a string to the matching static string call, so checks read as calls
 * on the text itself.
 */
namespace Nornetix.CrossCutting.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// string.Format with the text as the format.
        /// </summary>
        public static string FormatWith(this string format, params object[] args) => string.Format(format, args);

        public static bool IsNullOrWhiteSpaceString(this string self) => string.IsNullOrWhiteSpace(self);

        /// <summary>
        /// Whitespace-only text counts as not empty; only null or an empty string gives false.
        /// </summary>
        public static bool IsNotEmpty(this string self) => !string.IsNullOrEmpty(self);
    }
}
