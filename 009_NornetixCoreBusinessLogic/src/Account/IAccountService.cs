/*
 * Declares account operations: loading a user by id, submitting registration data for an action
 * result, and fetching the registration form options.
 */
namespace Nornetix.Core.BusinessLogic.Account;

public interface IAccountService
{
    Task<User> LoadUser(string userId, CancellationToken ct);

    Task<ActionResult> SubmitRegistrationRequest(RegistrationRequest data);

    Task<RegistrationRequestOptions> GetRegistrationRequestOptions(CancellationToken ct);
}
