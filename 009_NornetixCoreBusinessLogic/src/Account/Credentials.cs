/*
 * Holds a username and password pair as plain, settable strings.
 */
namespace Nornetix.Core.BusinessLogic.Account;

public class Credentials
{
    public string Username { get; set; }

    public string Password { get; set; }
}
