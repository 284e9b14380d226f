/*
 * Carries the two ticket lists returned by ITicketsHttpService, before TicketsService flattens
 * them.
 */
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Tickets;

public class TicketSet
{
    public IList<MonthlyEvaluationTicket> MonthlyEvaluations { get; set; }
    public IList<SkillEvaluationTicket> SkillEvaluations { get; set; }
}
