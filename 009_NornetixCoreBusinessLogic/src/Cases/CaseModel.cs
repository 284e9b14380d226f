/*
 * Numbers the kinds of case procedure items and case videos.
 */
using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Groups;

namespace Nornetix.Core.BusinessLogic.Cases
{
    /// <summary>
    /// Values start at 1, so default(CaseProcedureItemType), which is 0, matches no member.
    /// </summary>
    public enum CaseProcedureItemType
    {
        Preoperative = 1,
		Intraoperative = 2,
		Postoperative = 3
    }

    public enum CaseVideoType
    {
        PatientVideo = 1,
        TechniqueVideo = 2,
        MRIVideo = 3,
        CTVideo = 4
    }
}
