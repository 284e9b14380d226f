/*
 * A group member carries a property set, and that set holds the member's PASS properties.
 */
using Nornetix.Core.Data.Groups;

namespace Nornetix.Core.DataContracts.Account;

public class GroupMemberPropertySet
{
    public PassProperties Pass { get; set; }
}

public class GroupMember
{
    public GroupMemberPropertySet Properties { get; set; }
}
