/*
 * Describes a collapsible profile section: its items, kind, display name, expanded state, and a
 * click callback that receives the section itself.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Interface
{
    public interface IProfileSection
    {
        public Action<IProfileSection> OnExpandClick { get; set; }
        public IList<IProfileItem> Items { get; }
        public ProfileObjects SectionType { get; }
        public bool Expanded { get; set; }

        public string Name { get; set; }
    }
}
