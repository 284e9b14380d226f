/*
 * Plain data holder for a monthly evaluation ticket: string id, Sender and Object members,
 * MonthOfYear period, creation time and draft tag.
 */
using System;
using Nornetix.Core.Data.Evalmaster;
using Nornetix.Core.Data.Groups;

namespace Nornetix.Core.BusinessLogic.Tickets;

public class MonthlyEvaluationTicket
{
    public string Id { get; set; }
    public GroupMemberBrief Sender { get; set; }
    public GroupMemberBrief Object { get; set; }
    public MonthOfYear Period { get; set; }
    public DateTime CreatedOn { get; set; }
    public DraftResultsTag DraftTag { get; set; }
}
