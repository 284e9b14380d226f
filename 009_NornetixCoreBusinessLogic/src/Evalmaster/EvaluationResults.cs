/*
 * The filled-in outcome of an evaluation: a draft flag, an optional date, three feedback sections,
 * a scoring map and a flag for whether discussion is needed.
 */
using System;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Evalmaster
{
    public class EvaluationResults
    {
        public bool IsDraft { get; set; }

        public DateTime? Date { get; set; }

        public EvaluationFeedback MedicalKnowledge { get; set; }

        public EvaluationFeedback PatientCare { get; set; }

        public EvaluationFeedback Professionalism { get; set; }

        /// <summary>
        /// Keyed by int with int values, the same shape as MonthlyEvaluationItem.DefaultScoring.
        /// </summary>
        public IDictionary<int, int> Scoring { get; set; }

        public bool NeedsDiscussion { get; set; }
    }
}
