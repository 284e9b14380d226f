/*
 * Describes a case-vote activity that carries evidence: the case's id, guid, title and specialty
 * link, the poll, and a list of evidence posts, tagged CaseVoteWithEvidence through its base
 * constructor.
 */
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Polls;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class CaseVoteWithEvidenceActivityItem : PoclActivityItem
    {
        /// <summary>
        /// Fixes ActivityType for every instance, since the base class only sets it in its
        /// constructor.
        /// </summary>
        public CaseVoteWithEvidenceActivityItem() : base(CmePoclActivityEnum.CaseVoteWithEvidence)
        {
        }

        public int EFootprintRefId { get; set; }

        public int CaseId { get; set; }

        public string CaseGuid { get; set; }

        public string CaseTitle { get; set; }

        public ObjectLink CaseSpecialty { get; set; }

        public PollItem Poll { get; set; }

        public List<PostItem> Evidences { get; set; }
    }
}
