/*
 * Profile item holding practice contact details: office phone, practice email and address.
 */
namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class PracticeContactItem : ProfileItem
    {
        public string OfficePhone { get; set; }
        public string PracticeEmail { get; set; }
        public string Address { get; set; }
    }
}
