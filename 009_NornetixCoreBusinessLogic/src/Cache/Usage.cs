/*
 * Distinguishes two scopes: global and the current user.
 */
namespace Nornetix.Core.BusinessLogic.Cache;

public enum Usage
{
    Global,

    CurrentUser
}
