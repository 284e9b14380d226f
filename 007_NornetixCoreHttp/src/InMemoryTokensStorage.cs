/*
 * Holds one TokenSet in memory; Get returns null until Set is first called.
 */
namespace Nornetix.Core.Http;

public class InMemoryTokensStorage : ITokensStorage
{
    private TokenSet _tokens;

    public TokenSet Get()
    {
        return _tokens;
    }

    public void Set(TokenSet tokens)
    {
        _tokens = tokens;
    }
}
