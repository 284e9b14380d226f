/*
 * Evaluation statuses with explicit numbers that skip 4 and 8, so casting either of those integers
 * gives an unnamed value rather than a member.
 */
using System;

namespace Nornetix.Core.Data.Evalmaster
{
    public enum EvaluationStatus
    {
        Pending = 1,
        Denied = 2,
        Resolved = 3,
        New = 5,
        Overdue = 6,
        Obsolete = 7,
        Upcoming = 9,
        Waiting = 10,
        Available = 11,
        Submitted = 12,
        Completed = 13,
        InProgress = 14,
        Missed = 15
    }
}
