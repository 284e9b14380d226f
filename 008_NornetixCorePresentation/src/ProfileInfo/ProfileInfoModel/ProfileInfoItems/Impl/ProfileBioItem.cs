/*
 * Profile item carrying the biography text.
 */
namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class ProfileBioItem : ProfileItem
    {
        public string Bio { get; set; }
    }
}
