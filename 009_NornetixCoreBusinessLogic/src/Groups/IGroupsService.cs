/*
 * Declares group resource category name constants and group visibility states. It also declares
 * loading a user's properties in a group and loading a group's supported resources.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Groups;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Groups
{
    /// <summary>
    /// Each constant's value is the same text as its name.
    /// </summary>
    public static class GroupResourceCategoryIdentifier
    {
        public const string Functions = "Functions";
        public const string Analyze = "Analyze";
        public const string Library = "Library";
    }

    /// <summary>
    /// Numbered from 1, so 0 matches no status.
    /// </summary>
    public enum GroupStatus { Private = 1, Public = 2, Invite = 3 }

    /// <summary>
    /// Provides access to group data service.
    /// </summary>
    public interface IGroupsService
    {
        Task<PassProperties> LoadUserPropertiesInGroup(string groupId, string userId);

        Task<PassProperties> LoadUserPropertiesInGroup(string groupId, string userId, CancellationToken ct);

        /// <summary>
        /// Load supported services for current group.
        /// </summary>
        Task<GroupResources> LoadResources(string groupId, CancellationToken ct);
    }
}
