/*
 * Plain or formatted text, with Plain as the implicit default value 0.
 */
namespace Nornetix.Core.Data.Common
{
    public enum TextStyle
    {
        Plain,
        Formatted
    }
}
