/*
 * Declares one asynchronous operation that registers an account from a registration request.
 */
namespace Nornetix.Core.BusinessLogic.Account;

public interface IAccountHttpService
{
    Task Register(RegistrationRequest request);
}
