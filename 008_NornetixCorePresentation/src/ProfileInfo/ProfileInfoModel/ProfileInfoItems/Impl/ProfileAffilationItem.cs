/*
 * Profile item wrapping a single affiliation record for display.
 */
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class ProfileAffilationItem : ProfileItem
    {
        public AffiliationInfo Affiliation { get; set; }
    }
}
