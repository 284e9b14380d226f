/*
 * Full view of one monthly evaluation: sender and recipient, period and status, and the scoring
 * Metadata. It also holds question and skill history, a default scoring, an optional average score
 * and the Results.
 */
using Nornetix.Core.BusinessLogic.SkillMaster.Evaluation;
using Nornetix.Core.BusinessLogic.TestMaster;
using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Data.Groups;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Evalmaster
{
    public class MonthlyEvaluationItem
    {
        public string Id { get; set; }

        public GroupMemberBrief Sender { get; set; }

        public GroupMemberBrief Recipient { get; set; }

        public MonthOfYear Period { get; set; }

        public EvaluationStatus Status { get; set; }

        public Metadata Metadata { get; set; }

        public QuestionsSummary QuestionsSummary { get; set; }

        public IList<SkillEvaluation> SkillHistory { get; set; }

        /// <summary>
        /// Uses the same int-to-int shape as Results.Scoring, so the two maps can be compared key
        /// by key.
        /// </summary>
        public IDictionary<int, int> DefaultScoring { get; set; }

        /// <summary>
        /// Nullable, so an evaluation with no computed average leaves this null rather than zero.
        /// </summary>
        public double? AverageScore { get; set; }

        public EvaluationResults Results { get; set; }
    }
}
