/*
 * Declares observable loading of an event by ID, and tracking of leads and sponsor clicks for an
 * event.
 */
using Nornetix.Core.Data.Events;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Events
{
	public interface IEventsService
	{
		System.IObservable<Event> GetOrLoad(string id);

		Task TrackLead(string id, string link);

		Task TrackSponsorClick(string id);
	}
}
