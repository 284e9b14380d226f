/*
 * Builds a display row for one sharing entry from a user, group or email source. Each source fills
 * the row through its own WriteDataInto, and the row renders as localized "Shared with" text.
 */
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public class SharingRecordViewModel : ILocalizable
    {
        public SharingRecordViewModel(UserSharingRequest user)   => user.WriteDataInto(this);
        public SharingRecordViewModel(GroupSharingRequest group) => group.WriteDataInto(this);
        public SharingRecordViewModel(EmailSharingRecord email)  => email.WriteDataInto(this);

        public string UserOrGroupName { get; set; }

        /// <summary>
        /// The pattern is localized before the name is filled in, so a translated pattern keeps its
        /// placeholder.
        /// </summary>
        public string ToLocalizedString() => Localizer.Localize("Shared with {0}").FormatWith(UserOrGroupName);
    }
}
