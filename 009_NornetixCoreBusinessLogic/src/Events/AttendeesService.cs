/*
 * Lists users behind a resource link and builds the attendee types of an event from its attendee
 * links. Each AttendeeType carries a link that can be passed back to List.
 */
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Events
{
    public class AttendeesService : IAttendeesService
    {
        private readonly IApiService _api;

        public AttendeesService(IApiService api)
        {
            _api = api;
        }

        public async Task<TakeResult<UserInfo>> List(IResourceLink link, TakeOptions options, CancellationToken ct)
        {
            // Only the link's Url is used; paging comes entirely from options.
            return await _api.Users.List(link.Url, options, ct).ConfigureAwait(false);
        }

        public async Task<IList<AttendeeType>> GetAttendeeTypes(string eventId, CancellationToken ct)
        {
            var links = await _api.Events.GetAttendeeLinks(eventId, ct).ConfigureAwait(false);

            // The name comes from each link's "Name" Meta entry and the URL from its Href. ToList
            // materializes the result, which also gives it the IList return type.
            return links.Select(l => new AttendeeType(l.Meta["Name"].ToString(), new ResourceLink(l.Href.ToString()))).ToList();
        }
    }
}
