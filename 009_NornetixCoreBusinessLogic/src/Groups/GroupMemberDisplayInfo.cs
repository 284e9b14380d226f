/*
 * Pairs a group member's display name with an attributes text.
 */
namespace Nornetix.Core.BusinessLogic.Groups
{
    public class GroupMemberDisplayInfo
    {
        public string Name { get; set; }
        
        public string Attributes { get; set; }
    }
}
