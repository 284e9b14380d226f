namespace Nornetix.CrossCutting.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrWhiteSpaceString(this string self) => string.IsNullOrWhiteSpace(self);

        public static bool IsNotEmpty(this string self) => !string.IsNullOrEmpty(self);
    }
}
