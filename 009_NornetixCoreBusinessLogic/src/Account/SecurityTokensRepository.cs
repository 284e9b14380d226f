/*
 * Keeps one token set in storage under a single fixed key, so each SetTokens overwrites the
 * previous set and ResetData removes it. Every read, write and removal takes the same lock, so
 * calls on one instance run one at a time.
 */
using Nornetix.Core.Http;

namespace Nornetix.Core.BusinessLogic.Account;

public class SecurityTokensRepository : ISecurityTokensRepository
{
    private const string ApiTokensKey = "SecurityTokensKey";
    private readonly ISecureStorage _storage;
    private readonly object _locker = new object();

    public SecurityTokensRepository(ISecureStorage storage)
    {
        _storage = storage;
    }

    public void SetTokens(TokenSet tokenSet)
    {
        lock (_locker)
        {
            _storage.Set(ApiTokensKey, tokenSet);
        }
    }

    public TokenSet GetTokens()
    {
        lock (_locker)
        {
            return _storage.Get<TokenSet>(ApiTokensKey);
        }
    }

    public void ResetData()
    {
        lock (_locker)
        {
            _storage.Remove(ApiTokensKey);
        }
    }
}
