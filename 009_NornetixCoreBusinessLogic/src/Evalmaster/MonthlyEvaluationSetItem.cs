/*
 * Compact row for one evaluation in a set: status, staff type, recipient key, optional average
 * score and the id of the full evaluation.
 */
using Nornetix.Core.Data.Evalmaster;

namespace Nornetix.Core.BusinessLogic.Evalmaster
{
    public class MonthlyEvaluationSetItem
    {
        public EvaluationStatus Status { get; set; }

        public EvaluationType StaffType { get; set; }

        public string Recipient { get; set; }

        public double? AverageScore { get; set; }

        public string EvaluationId { get; set; }
    }
}
