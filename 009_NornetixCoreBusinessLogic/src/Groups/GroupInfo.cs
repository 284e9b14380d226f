/*
 * Adds a description and a moderator id to the basic group summary.
 */
namespace Nornetix.Core.BusinessLogic.Groups
{
    public class GroupInfo : GroupShortInfo
    {
        public string Description { get; set; }

        public int ModeratorId { get; set; }
    }
}
