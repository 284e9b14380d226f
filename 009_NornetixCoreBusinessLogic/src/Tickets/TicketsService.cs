/*
 * Loads the current tenant's ticket set on a Task.Run task and flattens its skill and monthly
 * lists into one list of Ticket wrappers. Each wrapper copies CreatedOn and Sender from its source
 * ticket.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Tickets;

public class TicketsService : ITicketsService
{
    private readonly ITicketsHttpService _service;

    public TicketsService(ITicketsHttpService service)
    {
        _service = service;
    }

    public Task<IList<Ticket>> LoadTickets(CancellationToken ct)
    {
        // If ct is already cancelled, Task.Run cancels the task before the delegate starts; ct is
        // also passed on to the load.
        return Task.Run(
            async () =>
            {
                TicketSet set = await _service.LoadTicketSet(Tenant.Current, ct);
                return BuildTickets(set);
            },
            ct
        );
    }

    private static IList<Ticket> BuildTickets(TicketSet set)
    {
        // A null set yields an empty list, but a null SkillEvaluations or MonthlyEvaluations list
        // inside a set still throws in Select.
        if(set is null)
            return Enumerable.Empty<Ticket>().ToList();

        IEnumerable<Ticket> skilled = set.SkillEvaluations.Select(
            x =>
                new Ticket
                {
                    Type = TicketType.SkillEvaluation,
                    CreatedOn = x.CreatedOn,
                    Sender = x.Sender,
                    SkillTicket = x
                }
        );

        IEnumerable<Ticket> monthly = set.MonthlyEvaluations.Select(
            x =>
                new Ticket
                {
                    Type = TicketType.MonthlyEvaluation,
                    CreatedOn = x.CreatedOn,
                    Sender = x.Sender,
                    MonthlyTicket = x
                }
        );

        // Ticket overrides no equality, so Union compares by reference and keeps every new
        // wrapper; the result lists skill tickets first, then monthly ones.
        return skilled.Union(monthly).ToList();
    }
}
