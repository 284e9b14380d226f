/*
 * Groups the evaluation entries of one MonthOfYear period with the start and end dates of its
 * evaluation window.
 */
using Nornetix.Core.Data.Evalmaster;
using System;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Evalmaster
{
    public class MonthlyEvaluationSet
    {
        public MonthOfYear Period { get; set; }
        public DateTime EvaluationPeriodStartDate { get; set; }
        public DateTime EvaluationPeriodEndDate { get; set; }
        public IList<MonthlyEvaluationSetItem> Items { get; set; }
    }
}
