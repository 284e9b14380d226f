using System.Linq;
using Nornetix.Core.Data.Users;

namespace Nornetix.UI.Droid.Helpers
{
    /// <summary>
    /// The practice address of a profile as one line for a map search.
    /// </summary>
    public static class AddressHelper
    {
        /// <summary>
        /// Joins the two address lines, city, state, zip and country that are filled, e.g. "1 Main
        /// St, Boston, MA, 02115, US"; with none filled, or no profile, the result is empty.
        /// </summary>
        public static string GetMapAddress(UserInfo user)
        {
            var info = user?.UserProfileInfo;
            if (info == null)
            {
                return string.Empty;
            }

            var parts = new[] { info.Address, info.OfficeAddress, info.OfficeCity, info.OfficeState, info.OfficeZip, info.OfficeCountry };
            return string.Join(", ", parts.Where(x => !string.IsNullOrWhiteSpace(x)));
        }
    }
}
