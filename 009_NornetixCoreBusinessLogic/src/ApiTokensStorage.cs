/*
 * Adapts a security-tokens repository to the token-storage interface: Get and Set pass the token
 * set straight through to the repository, with no caching or checks of their own.
 */
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Http;

namespace Nornetix.Core.BusinessLogic;

public class ApiTokensStorage : ITokensStorage
{
	private readonly ISecurityTokensRepository _repo;

	public ApiTokensStorage(
		ISecurityTokensRepository repo)
	{
		this._repo = repo;
	}

	public TokenSet Get()
	{
		return _repo.GetTokens();
	}

	public void Set(TokenSet tokens)
	{
		_repo.SetTokens(tokens);
	}
}
