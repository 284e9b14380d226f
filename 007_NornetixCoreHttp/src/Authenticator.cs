/*
 * Gives out access tokens from a token store and renews them through the auth service.
 * RefreshToken writes the new set back to the store, so later GetToken calls return the renewed
 * token.
 */
using System.Threading.Tasks;
using Nornetix.Core.Infrastructure.Exceptions;

namespace Nornetix.Core.Http;

public class Authenticator : IAuthenticator
{
    private readonly IAuthService _service;
    private readonly ITokensStorage _storage;

    public Authenticator(IAuthService service, ITokensStorage storage)
    {
        _service = service;
        _storage = storage;
    }

    /// <summary>
    /// Makes no network call and only reads the store; a missing set or an empty access token
    /// throws AuthenticationException.
    /// </summary>
    public Task<string> GetToken()
    {
        var token = _storage.Get()?.AccessToken;
        if (string.IsNullOrEmpty(token))
        {
            throw new AuthenticationException();
        }

        return Task.FromResult(token);
    }

    public async Task<string> RefreshToken()
    {
        var refreshToken = _storage.Get()?.RefreshToken;
        if (string.IsNullOrEmpty(refreshToken))
        {
            throw new AuthenticationException();
        }

        var tokens = await _service.RefreshTokens(refreshToken).ConfigureAwait(false);
        // The new set replaces the old one before the access token is returned.
        _storage.Set(tokens);
        return tokens.AccessToken;
    }
}
