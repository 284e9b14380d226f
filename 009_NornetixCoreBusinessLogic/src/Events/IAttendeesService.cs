/*
 * Declares paging of attendees as UserInfo from a resource link, and reading the attendee types of
 * an event.
 */
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Events
{
    public interface IAttendeesService
    {
        Task<TakeResult<UserInfo>> List(IResourceLink link, TakeOptions options, CancellationToken ct);

        /// <summary>
        /// Takes an event ID, not a link.
        /// </summary>
        Task<IList<AttendeeType>> GetAttendeeTypes(string eventId, CancellationToken ct);
    }
}
