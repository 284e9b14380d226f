/*
 * Profile section grouping personal contact items; the base constructor tags each item with the
 * PersonalContactItem section type.
 */
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl;
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Interface;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class PersonalContactSection : ProfileSection
    {
        public PersonalContactSection(IList<IProfileItem> items) : base(items, ProfileObjects.PersonalContactItem)
        {
        }
    }
}
