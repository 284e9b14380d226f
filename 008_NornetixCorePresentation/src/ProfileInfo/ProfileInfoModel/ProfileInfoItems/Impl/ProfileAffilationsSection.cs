/*
 * Profile section listing affiliation items; the base constructor tags each item with the
 * AffilationsItem section type.
 */
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl;
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Interface;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class ProfileAffilationsSection : ProfileSection
    {
        public ProfileAffilationsSection(IList<IProfileItem> items) : base(items, ProfileObjects.AffilationsItem)
        {
        }
    }
}
