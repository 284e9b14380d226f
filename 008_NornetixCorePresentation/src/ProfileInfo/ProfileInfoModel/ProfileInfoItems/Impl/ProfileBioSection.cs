/*
 * Profile section holding biography items; the base constructor tags each item with the BioItem
 * section type.
 */
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl;
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Interface;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class ProfileBioSection : ProfileSection
    {
        public ProfileBioSection(IList<IProfileItem> items) : base(items, ProfileObjects.BioItem)
        {
        }
    }
}
