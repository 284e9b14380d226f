/*
 * Describes one scheduled slot with optional start and end times, a label, a description and a
 * location, attachments, a speaker link list that starts empty, and an optional block type id.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.Events
{
    public class Timeslot
    {
        public string Id { get; set; }
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }

        public string Label { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }

        public Attachments Attachments { get; set; }

        public List<ObjectLink> Speakers { get; } = new List<ObjectLink>();

        public int? BlockTypeId { get; set; }
    }
}
