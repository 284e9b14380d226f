/*
 * Answers, as a bool, whether a given UserPermission is held.
 */
using Nornetix.Core.BusinessLogic;

namespace Nornetix.Core.Presentation.Common.PermissionManagerModels
{
    public interface IUserPermissionManager
    {
        bool HasPermission(UserPermission permission);
    }
}
