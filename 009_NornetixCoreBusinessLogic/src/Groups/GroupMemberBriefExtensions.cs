/*
 * Turns a group member's pass properties into a short display text.
 */
using Nornetix.Core.Data.Groups;
using System.Linq;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public static class GroupMemberBriefExtensions
    {
        public static string Preview(this PassProperties properties)
        {
            if (properties == null)
            {
                return string.Empty;
            }

            // Keeps PGY and a "TCL n" entry, drops null or empty ones and joins the rest with " |
            // ". For example, PGY "A" with TCL 2 gives "A | TCL 2", and no values give an empty
            // string.
            var values = new[] {properties.PGY, properties.TCL.HasValue ? $"TCL {properties.TCL}" : null}.Where(x => !string.IsNullOrEmpty(x));
            return string.Join(" | ", values);
        }

        public static string GetPassAttributes(this GroupMemberBrief member)
        {
            // Returns null, not an empty string, when the member, its Properties or Pass is null.
            var result = member?.Properties?.Pass;
            return result?.Preview();
        }
    }
}
