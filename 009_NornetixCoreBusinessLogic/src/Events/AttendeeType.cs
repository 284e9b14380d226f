/*
 * Immutable pair of an attendee category name and its resource link, whose URL
 * AttendeesService.List accepts.
 */
using Nornetix.Core.BusinessLogic.Common;

namespace Nornetix.Core.BusinessLogic.Events
{
    public class AttendeeType
    {
        public AttendeeType(string name, ResourceLink link)
        {
            Name = name;
            Link = link;
        }

        public string Name { get; }
        public ResourceLink Link { get; }
    }
}
