/*
 * A member's brief record within a group, together with per-member properties and a comparer that
 * treats members as equal by Id.
 */
using Nornetix.Core.Data.Users;
using System.Collections.Generic;

namespace Nornetix.Core.Data.Groups;

public class GroupMemberBrief
{
    public string Id { get; set; }

    public string GroupId { get; set; }

    public UserBrief User { get; set; }

    public MemberProperties Properties { get; set; }

    /// <summary>
    /// Equality uses Id alone, so Distinct or a HashSet built with it removes members that share an
    /// Id. Equals throws on a null argument, and GetHashCode throws when Id is null.
    /// </summary>
    public class ByIdComparer : IEqualityComparer<GroupMemberBrief>
    {
        public bool Equals(GroupMemberBrief x, GroupMemberBrief y) => x.Id == y.Id;

        public int GetHashCode(GroupMemberBrief obj) => obj.Id.GetHashCode();
    }
}

public class MemberProperties
{
    public PassProperties Pass { get; set; }
}

public class PassProperties
{
    public double? TCL { get; set; }

    public string PGY { get; set; }
}
