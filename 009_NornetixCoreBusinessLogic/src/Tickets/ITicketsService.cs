/*
 * Returns tickets as a list, not the TicketSet the HTTP contract loads.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Tickets
{
	public interface ITicketsService
	{
		Task<IList<Ticket>>	LoadTickets(CancellationToken ct);
	}
}
