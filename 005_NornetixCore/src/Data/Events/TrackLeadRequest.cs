/*
 * Carries an event id and a link string.
 */
namespace Nornetix.Core.Data.Events
{
    public class TrackLeadRequest
    {
        public int EventId { get; set; }
        public string Link { get; set; }
    }
}
