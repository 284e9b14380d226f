/*
 * Carries the evaluation choices for one group: the group link, its members, the available
 * locations, and member-to-location pairings.
 */
using System.Collections.Generic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Evaluation
{
    public class GroupSkillEvaluationOptions
    {
        public ObjectLink Group { get; set; }

        public IList<GroupMemberBrief> Members { get; set; }

        public IList<ObjectLink> Locations { get; set; }

        public IList<MemberLocation> MemberLocations { get; set; }
    }
}
