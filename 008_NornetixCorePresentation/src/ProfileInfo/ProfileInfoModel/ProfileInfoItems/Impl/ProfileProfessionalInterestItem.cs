/*
 * Profile item carrying research and volunteer interest text.
 */
namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class ProfileProfessionalInterestItem : ProfileItem
    {
        public string Research { get; set; }
        public string Volunteer { get; set; }
    }
}
