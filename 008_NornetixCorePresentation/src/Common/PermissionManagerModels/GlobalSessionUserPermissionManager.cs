/*
 * Answers permission checks from the current session's membership, and returns false when there is
 * no session or no membership.
 */
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Common.PermissionManagerModels
{
    public class GlobalSessionUserPermissionManager : IUserPermissionManager
    {
        public bool HasPermission(UserPermission permission)
        {
			return App.Session?.Membership?.HasPermission(permission) ?? false;
        }
    }
}
