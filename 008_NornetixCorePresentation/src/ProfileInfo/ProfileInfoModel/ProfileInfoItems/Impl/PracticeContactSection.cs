/*
 * Profile section grouping practice contact items; the base constructor tags each item with the
 * PracticeContactItem section type.
 */
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl;
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Interface;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class PracticeContactSection : ProfileSection
    {
        public PracticeContactSection(IList<IProfileItem> items) : base(items, ProfileObjects.PracticeContactItem)
        {
        }
    }
}
