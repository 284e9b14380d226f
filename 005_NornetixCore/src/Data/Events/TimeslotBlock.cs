/*
 * Describes a named block with optional start and end times, a location, a non-nullable block type
 * id and a moderator link list that starts empty.
 */
using System;
using System.Collections.Generic;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.Data.Events
{
    public class TimeslotBlock
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }
        public string Location { get; set; }
        public int BlockTypeId { get; set; }
        public List<ObjectLink> Moderators { get; } = new List<ObjectLink>();
    }
}
