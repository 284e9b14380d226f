/*
 * Describes a case-vote activity tagged CaseVoted by its constructor, holding the case's id, guid,
 * title, a string specialty id and a CaseBrief.
 */
using Nornetix.Core.Data.Cases;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class CaseVotedActivityItem : PoclActivityItem
    {
        public CaseVotedActivityItem() : base(CmePoclActivityEnum.CaseVoted)
        {
        }

        public int CaseId { get; set; }

        public string CaseGuid { get; set; }

        public string CaseTitle { get; set; }

        public string CaseSpecialtyId { get; set; }
        
        public CaseBrief CaseBrief { get; set; }
    }
}
