/*
 * Wraps one evaluation ticket of either kind; TicketsService fills only the property that matches
 * Type.
 */
using System;
using Nornetix.Core.Data.Groups;

namespace Nornetix.Core.BusinessLogic.Tickets;

public class Ticket
{
    public TicketType Type { get; set; }
    public DateTime CreatedOn { get; set; }
    public GroupMemberBrief Sender { get; set; }
    public SkillEvaluationTicket SkillTicket { get; set; }
    public MonthlyEvaluationTicket MonthlyTicket { get; set; }
}
