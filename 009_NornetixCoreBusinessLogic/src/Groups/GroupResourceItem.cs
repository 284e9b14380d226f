/*
 * Describes a group resource entry: its id, owning category id, name, and an open dictionary of
 * extra data keyed by string.
 */
using System.Collections.Generic;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class GroupResourceItem
    {
        public string Id { get; set; }

        public string CategoryId { get; set; }

        public string Name { get; set; }

        public IDictionary<string, object> Data { get; set; }
    }
}
