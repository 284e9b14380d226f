/*
 * Lets a hex string become a Color by calling Color.FromHexString as an extension method.
 */
namespace Nornetix.CrossCutting.Colors
{
    public static class ColorExtensions
    {
        public static Color ToColor(this string hex)
        {
            return Color.FromHexString(hex);
        }
    }
}
