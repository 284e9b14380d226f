/*
 * Profile item holding personal contact details: website, personal email and cell phone.
 */
namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class PersonalContactItem : ProfileItem
    {
        public string Website { get; set; }
        public string PersonalEmail { get; set; }
        public string CellPhone { get; set; }
    }
}
