/*
 * Maps /Site/Meetings/ViewMeeting links that have a meetingId query value to that meeting's home
 * page. When the link points at a poll, it maps them instead to a poll redirect page for the
 * meeting.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Events;

namespace Nornetix.Core.Presentation.AppLinks.Handlers
{
    public class EventLinkHandler : IAppLinkHandler
    {
        private readonly Regex _pattern = new Regex(@"^/Site/Meetings/ViewMeeting$", RegexOptions.IgnoreCase);

        public bool CanHandle(Uri url)
        {
            var path = url.GetPath();
            var query = HttpUtility.ParseQueryString(url.Query);

            // A matching path is not enough: a missing or empty meetingId leaves the link to other
            // handlers.
            return _pattern.IsMatch(path) && !string.IsNullOrEmpty(query["meetingId"]);
        }

        public Task<NavItem> GetPage(Uri url)
        {
            var path = url.GetPath();
            if (!_pattern.Match(path).Success)
                throw new ArgumentException($"Unsupported url: {url}", "url");

            var query = HttpUtility.ParseQueryString(url.Query);
            var meetingId = query["meetingId"];
            var section = query["section"];

            NavItem? page = null;
            // Both conditions are needed. With section=polls and the fragment #poll-7, PollId is
            // "7"; any other section or fragment falls through to the meeting home page below.
            if (section == "polls" && url.Fragment.StartsWith("#poll-"))
            {
                // The prefix is six characters and the rest of the fragment is taken, so a bare
                // #poll- gives an empty poll id.
                var pollId = url.Fragment.Substring("#poll-".Length, url.Fragment.Length - "#poll-".Length);
                page = NavItem.Create<PollRedirectViewModel>(new PollRedirectViewModel.Params
                {
                    EventId = meetingId,
                    PollId = pollId
                });
            }

            if (page == null)
            {
                var link = new ObjectLink { Id = meetingId };
                page = NavItem.Create<HomeViewModel>(link);
            }

            return Task.FromResult(page);
        }
    }
}
