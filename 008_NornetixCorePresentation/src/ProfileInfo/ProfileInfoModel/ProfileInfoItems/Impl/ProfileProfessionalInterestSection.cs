/*
 * Profile section holding professional interest items; the base constructor tags each item with
 * the ProfessionalInterestItem section type.
 */
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl;
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Interface;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class ProfileProfessionalInterestSection : ProfileSection
    {
        public ProfileProfessionalInterestSection(IList<IProfileItem> items) : base(items, ProfileObjects.ProfessionalInterestItem)
        {
        }
    }
}
