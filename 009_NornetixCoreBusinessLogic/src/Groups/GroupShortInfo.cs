/*
 * Summarizes a group for lists: its id, optional status, name, specialty, category type and logo
 * URL.
 */
using Nornetix.Core.BusinessLogic.Common;

namespace Nornetix.Core.BusinessLogic.Groups
{
    public class GroupShortInfo
    {
        public int Id { get; set; }

        public GroupStatus? GroupStatus { get; set; }

        public string GroupName { get; set; }

        public string Specialty { get; set; }

        public CategoryType Category { get; set; }

        public string GroupLogoUrl { get; set; }
    }
}
