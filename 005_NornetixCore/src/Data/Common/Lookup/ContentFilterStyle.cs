/*
 * Lowercase string constants that name the four content filter styles, for code that matches a
 * style by its text.
 */
using System.Linq;

namespace Nornetix.Core.Data.Common.Lookup
{
    public static class ContentFilterStyle
    {
        public const string Specialty = "specialty";
        public const string Complexity = "complexity";
        public const string Importance = "importance";
        public const string Rating = "rating";
    }
}
