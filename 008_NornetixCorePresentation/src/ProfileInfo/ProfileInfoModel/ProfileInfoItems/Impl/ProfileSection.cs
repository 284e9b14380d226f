/*
 * Base for expandable profile sections: holds a list of items tagged with one section type and a
 * display name, and calls a callback when the expanded state changes.
 */
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Interface;
using System;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class ProfileSection : ObservableObject, IProfileSection
    {
        private bool _expanded;
        public Action<IProfileSection> OnExpandClick { get; set; }
        /// <summary>
        /// Stamps this section's type onto every item before storing the list; each subclass passes
        /// its own fixed type.
        /// </summary>
        protected ProfileSection(IList<IProfileItem> items, ProfileObjects sectionType)
        {
            SectionType = sectionType;
            foreach (var item in items)
            {
                item.SectionType = SectionType;
            }
            Items = items;
        }

        public bool Expanded
        {
            get => _expanded;
            set
            {
                // The callback runs only when SetAndRaiseIfChanged reports a change, not when the
                // same value is set again.
                if (SetAndRaiseIfChanged(ref _expanded, value))
                    OnExpandClick?.Invoke(this);
            }

        }
        public IList<IProfileItem> Items { get; }

        public ProfileObjects SectionType { get; }

        public String Name { get; set; }


    }
}
