/*
 * Profile item wrapping a single education or training record.
 */
using Nornetix.Core.Data.Users;

namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class ProfileEducationItem : ProfileItem
    {
        public UserEducationInfo EducationInfo { get; set; }

        
    }
}
