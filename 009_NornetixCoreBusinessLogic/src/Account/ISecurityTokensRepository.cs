/*
 * Declares storing, reading and clearing a single token set.
 */
using Nornetix.Core.Http;

namespace Nornetix.Core.BusinessLogic.Account;

public interface ISecurityTokensRepository
{
    void SetTokens(TokenSet tokenSet);

    TokenSet GetTokens();

    void ResetData();
}
