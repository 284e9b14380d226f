/*
 * Declares get and set pairs for the session's tokens, user info, site specification and
 * membership, plus Clear for the whole session.
 */
using Nornetix.Core.Data;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http;

namespace Nornetix.Core.BusinessLogic;

public interface ISessionStorage
{
    TokenSet GetTokens();

    void SetTokens(TokenSet tokens);

    UserInfo GetUser();

    void SetUser(UserInfo user);

    SiteSpecification GetSite();

    void SetSite(SiteSpecification site);

    Membership GetMembership();

    void SetMemberShip(Membership membership);

    void Clear();
}
