using Nornetix.Core.Data;
using Nornetix.Core.Data.Users;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.Core.BusinessLogic
{
    /// <summary>
    /// Holds a user's permissions for one site in a HashSet, which makes HasPermission a
    /// constant-time check and collapses duplicate permissions, alongside the user properties.
    /// </summary>
    public class SiteMembership
    {
        private readonly HashSet<UserPermission> _permissions;

        public SiteMembership(IEnumerable<UserPermission> permissions, UserProperties properties)
        {
            _permissions = new HashSet<UserPermission>(permissions);
            Properties = properties;
        }

        public UserProperties Properties { get; }

        public bool HasPermission(UserPermission permission)
        {
            return _permissions.Contains(permission);
        }
    }
}
