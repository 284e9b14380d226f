/*
 * Profile section listing education items; the base constructor tags each item with the
 * EducationItem section type.
 */
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl;
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Interface;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class ProfileEducationSection : ProfileSection
    {
        public ProfileEducationSection(IList<IProfileItem> items) : base(items, ProfileObjects.EducationItem)
        {
        }
    }
}
