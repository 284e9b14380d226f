/*
 * Supplies access tokens; RestSharpAuthenticator calls GetToken for each request and RefreshToken
 * after a 401 response.
 */
namespace Nornetix.Core.Http
{
    public interface IAuthenticator
	{
		Task<string> GetToken();

		Task<string> RefreshToken();
	}
}
