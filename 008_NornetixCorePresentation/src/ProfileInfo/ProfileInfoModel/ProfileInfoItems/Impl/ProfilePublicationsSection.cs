/*
 * Profile section listing publication items; the base constructor tags each item with the
 * PublicationsItem section type.
 */
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl;
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Interface;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class ProfilePublicationsSection : ProfileSection
    {
        public ProfilePublicationsSection(IList<IProfileItem> items) : base(items, ProfileObjects.PublicationsItem)
        {
        }
    }
}
