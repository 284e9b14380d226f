/*
 * Bind keeps an expandable view in step with a profile section. It subscribes to the section's
 * PropertyChanged and, when Expanded changes, animates the view to the new state. The returned
 * GenericBinding holds the action that removes that subscription.
 */
using Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Framework.Recycling;
using System.ComponentModel;

namespace Nornetix.UI.Droid.Fragments.ProfileInfo
{
    public static class ProfileSectionBindingExtesions
    {
        public static IBinding Bind(this IExpandable view, ProfileSection chapter)
        {
            // A null view or section gets EmptyBinding.Instance, and no handler is attached.
            if (view == null)
            {
                return EmptyBinding.Instance;
            }

            if (chapter == null)
            {
                return EmptyBinding.Instance;
            }

            // Changes to other properties are ignored. The sender is cast back to ProfileSection
            // to read its current Expanded value.
            void OnHeadingChanged(object sender, PropertyChangedEventArgs args)
            {
                var newChapter = (ProfileSection)sender;
                if (args.PropertyName == nameof(newChapter.Expanded))
                {
                    view.SetExpanded(newChapter.Expanded, true);
                }
            }

            chapter.PropertyChanged += OnHeadingChanged;
            return new GenericBinding(() => chapter.PropertyChanged -= OnHeadingChanged);
        }
    }
}
