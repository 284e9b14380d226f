/*
 * Summarises one month's evaluation with its period, status, optional average score and draft tag,
 * a group name, and member briefs for the object and the subject.
 */
using Nornetix.Core.Data.Groups;

namespace Nornetix.Core.Data.Evalmaster
{
    public class MonthlyEvaluationBrief
    {
        public string Id { get; set; }
        public MonthOfYear Period { get; set; }
        public EvaluationStatus Status { get; set; }
        public double? AverageScore { get; set; }
        public DraftResultsTag DraftTag { get; set; }
        public string Group { get; set; }
        public GroupMemberBrief Object { get; set; }
        public GroupMemberBrief Subject { get; set; }
    }
}
