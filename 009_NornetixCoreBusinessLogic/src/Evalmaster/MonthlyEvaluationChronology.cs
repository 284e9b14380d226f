/*
 * One member's monthly evaluation history within a group: the group link, the member, recipient
 * briefs keyed by string, and evaluation sets by period.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Evalmaster
{
    public class MonthlyEvaluationChronology
    {
        public ObjectLink Group { get; set; }

        public GroupMemberBrief Member { get; set; }

        /// <summary>
        /// Keys are strings, the same type as MonthlyEvaluationSetItem.Recipient.
        /// </summary>
        public IDictionary<string, GroupMemberBrief> Recipients { get; set; }

        public IList<MonthlyEvaluationSet> Items { get; set; }
    }
}
