/*
 * Loads the tenant's TicketSet in one cancellable call.
 */
using Nornetix.Core.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Tickets
{
	public interface ITicketsHttpService
	{
		Task<TicketSet> LoadTicketSet(Tenant tenant, CancellationToken ct);
	}
}
