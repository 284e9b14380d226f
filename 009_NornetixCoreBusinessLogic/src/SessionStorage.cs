/*
 * Persists the session across app restarts: tokens go to the token repository and user, site and
 * membership go to secure storage under fixed keys. Each Get returns whatever the matching Set
 * last stored. Clear wipes all four items, and Session calls it on login and logout.
 */
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http;

namespace Nornetix.Core.BusinessLogic
{
    internal class SessionStorage : ISessionStorage
    {
        private readonly ISecurityTokensRepository _tokensRepository;
        private readonly ISecureStorage _secureStorage;

        public SessionStorage(
            ISecurityTokensRepository tokensRepository,
            ISecureStorage secureStorage)
        {
            _tokensRepository = tokensRepository;
            _secureStorage = secureStorage;
        }

        public TokenSet GetTokens()
        {
            return _tokensRepository.GetTokens();
        }

        public void SetTokens(TokenSet tokens)
        {
            _tokensRepository.SetTokens(tokens);
        }

        public UserInfo GetUser()
        {
            return _secureStorage.Get<UserInfo>("Session.User");
        }

        public void SetUser(UserInfo user)
        {
            _secureStorage.Set("Session.User", user);
        }

        public SiteSpecification GetSite()
        {
            return _secureStorage.Get<SiteSpecification>("Session.Site");
        }

        public void SetSite(SiteSpecification site)
        {
            _secureStorage.Set("Session.Site", site);
        }

        public Membership GetMembership()
        {
            return _secureStorage.Get<Membership>("Session.Membership");
        }

        public void SetMemberShip(Membership membership)
        {
            _secureStorage.Set("Session.Membership", membership);
        }

        /// <summary>
        /// The keys here must match the Set keys exactly, or stale entries survive a logout.
        /// </summary>
        public void Clear()
        {
            _tokensRepository.ResetData();
            _secureStorage.Remove("Session.User");
            _secureStorage.Remove("Session.Site");
            _secureStorage.Remove("Session.Membership");
        }
    }
}
