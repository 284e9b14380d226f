/*
 * Describes one skill evaluation: who is evaluated, the procedure and skill with its definition,
 * level, location, sign link, optional date, creation time and grade.
 */
using System;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.SkillMaster.Skills;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Evaluation
{
    public class SkillEvaluation
    {
        public string Id { get; set; }

        public GroupMemberBrief User { get; set; }

        public ObjectLink Procedure { get; set; }

        public ObjectLink Skill { get; set; }

        public SkillDefinition SkillDetails { get; set; }

        public int Level { get; set; }

        public string Location { get; set; }

        public string VisualSignUrl { get; set; }

        /// <summary>
        /// Nullable, unlike CreatedOn, so an evaluation can exist without a date.
        /// </summary>
        public DateTime? Date { get; set; }

        public DateTime CreatedOn { get; set; }

        public SkillGrade Grade { get; set; }
    }
}
