/*
 * Base profile item; the section that receives the item sets its SectionType.
 */
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Interface;

namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl

{
    public class ProfileItem : IProfileItem
    {
        public ProfileObjects SectionType { get; set; }
    }
}
