/*
 * A grade given to an evaluation: the grading user, the date, the grade value and a comment.
 */
using System;
using Nornetix.Core.Data.Groups;

namespace Nornetix.Core.BusinessLogic.SkillMaster.Evaluation
{
    public class SkillGrade
    {
        public GroupMemberBrief User { get; set; }
        
        public DateTime Date { get; set; }
        
        public GradeValue Value { get; set; }
        
        public string Comment { get; set; }
    }
}
