/*
 * Profile item wrapping a single publication evidence entry.
 */
using Nornetix.Core.BusinessLogic.Evidence;

namespace Nornetix.Core.Presentation.ProfileInfo.ProfileInfoModel.ProfileInfoItems.Impl
{
    public class ProfilePublicationItem : ProfileItem
    {
        public EvidenceItem Publication { get; set; }
    }
}
