/*
 * Lazily walks an event or a session and yields the case, video or exam links attached at each
 * level. A selector picks which attachment list to read, so one private walker per container type
 * serves every kind. Event-level attachments come first. Then, for each session, its own
 * attachments are followed by those of each of its timeslots. Exams are offered only for events.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Events
{
    public static class EventContentTraversalExtensions
    {
        /// <summary>
        /// No deduplication is done, so a link attached at two levels is yielded twice.
        /// </summary>
        public static IEnumerable<ObjectLink> EnumerateCases(this Nornetix.Core.Data.Events.Event data)
        {
            return EnumerateAttachments(data, a => a.Cases);
        }

        public static IEnumerable<ObjectLink> EnumerateCases(this Nornetix.Core.Data.Events.Session session)
        {
            return EnumerateAttachments(session, a => a.Cases);
        }

        public static IEnumerable<ObjectLink> EnumerateVideos(this Nornetix.Core.Data.Events.Event data)
        {
            return EnumerateAttachments(data, a => a.Videos);
        }

        public static IEnumerable<ObjectLink> EnumerateVideos(this Nornetix.Core.Data.Events.Session session)
        {
            return EnumerateAttachments(session, a => a.Videos);
        }

        public static IEnumerable<ObjectLink> EnumerateExams(this Nornetix.Core.Data.Events.Event data)
        {
            return EnumerateAttachments(data, a => a.Exams);
        }

        /// <summary>
        /// This is an iterator, so the event is read only when the result is enumerated, and every
        /// enumeration walks it again. For example, event [A], session [B] and timeslot [C] yield
        /// A, B, C.
        /// </summary>
        private static IEnumerable<ObjectLink> EnumerateAttachments(this Nornetix.Core.Data.Events.Event data, System.Func<Nornetix.Core.Data.Events.Attachments, IEnumerable<ObjectLink>> links)
        {
            foreach (var l in links(data.Attachments))
            {
                yield return l;
            }

            foreach (var session in data.Sessions)
            {
                foreach (var l in links(session.Attachments))
                {
                    yield return l;
                }

                foreach (var timeslot in session.Timeslots)
                {
                    foreach (var l in links(timeslot.Attachments))
                    {
                        yield return l;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same order as the event walker without the event level: session attachments
        /// first, then each timeslot's attachments.
        /// </summary>
        private static IEnumerable<ObjectLink> EnumerateAttachments(this Nornetix.Core.Data.Events.Session session, System.Func<Nornetix.Core.Data.Events.Attachments, IEnumerable<ObjectLink>> links)
        {
            foreach (var l in links(session.Attachments))
            {
                yield return l;
            }

            foreach (var timeslot in session.Timeslots)
            {
                foreach (var l in links(timeslot.Attachments))
                {
                    yield return l;
                }
            }
        }
    }
}
