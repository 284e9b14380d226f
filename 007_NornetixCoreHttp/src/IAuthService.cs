/*
 * Exchanges a username and password, or a refresh token, for a new TokenSet asynchronously.
 */
namespace Nornetix.Core.Http
{
	public interface IAuthService
	{
		Task<TokenSet> GetTokens(string username, string password);
		Task<TokenSet> RefreshTokens(string refreshToken);
	}
}
