/*
 * Names a group class and holds its segment links plus a default segment number.
 */
using Nornetix.Core.Data.Common;
using System.Collections.Generic;

namespace Nornetix.Core.Data.Groups;

public class GroupClass
{
    public string Id { get; set; }

    public string Name { get; set; }

    public int DefaultSegment { get; set; }

    /// <summary>
    /// Get-only list that starts empty, filled in place.
    /// </summary>
    public IList<ResourceLink> Segments { get; } = new List<ResourceLink>();
}
