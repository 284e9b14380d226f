/*
 * Holds the signed-in user, the selected site, its membership and the PassPeak service for the
 * app. It persists each of these through session storage so Renew can rebuild them after a
 * restart. Login, SetSite, Refresh* and Logout change state only through the private setters,
 * which raise the change events. OnSiteChange rebuilds the PassPeak service whenever the site may
 * have changed, and it needs a user when a site is present and a local cache directory is
 * configured.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.Cache;
using Nornetix.Core.BusinessLogic.Mapping;
using Nornetix.Core.BusinessLogic.PassPeak;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Users;
using Nornetix.Core.DataContracts.Converters;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.CrossCutting;

namespace Nornetix.Core.BusinessLogic
{
    public class Session
    {
        private readonly ISessionStorage _storage;
        private readonly IApiService _api;
        private readonly IApplicationCacheManager _cache;

        public CreateTestConfig TestCreationConfig { get; } = new CreateTestConfig();

        public Session()
        {
            // The concrete SessionStorage is resolved here and used through its interface.
            _storage = ObjectFactory.Instance.Get<SessionStorage>();
            _api = ObjectFactory.Instance.Get<IApiService>();
            _cache = ObjectFactory.Instance.Get<IApplicationCacheManager>();
        }

        /// <summary>
        /// Always None, so none of the API calls made by the session can be cancelled.
        /// </summary>
        public CancellationToken Token => CancellationToken.None;
        public bool IsAuthenticated => User != null;

        private User _user;
        private SiteContext _site;
        private SiteMembership _membership;
        private IPassPeakService _passPeak;

        public event EventHandler UserChanged;
        public event EventHandler UserUpdated;
        public event EventHandler SiteChanged;
        public event EventHandler MembershipChanged;

        public User User
        {
            get => _user;
            private set
            {
                // Compares only the user Ids, so a new User object with the same Id raises
                // UserUpdated without UserChanged, while null to signed-in counts as a change.
                var hasChanged = _user?.Id != value?.Id;

                _user = value;

                if (hasChanged) { UserChanged?.Invoke(this, EventArgs.Empty); }

                UserUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

        public SiteContext Site
        {
            get => _site;
            private set
            {
                _site = value;
                // The settings are rebuilt before SiteChanged fires, so handlers already see the
                // per-site preference keys.
                SiteSettings = _site != null ? new SiteSettings(Settings.Instance, _site.SiteId) : null;
                SiteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public SiteSettings SiteSettings { get; private set; }

        public SiteMembership Membership
        {
            get => _membership;
            private set
            {
                _membership = value;
                MembershipChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Nornetix.Core.BusinessLogic.QBank.Obsolete.TestModel ActiveTest { get; set; }

        public bool TestMasterHideCompletedTests { get; set; }

        public IPassPeakService PassPeak => _passPeak;

        public async Task SetSite(string siteId)
        {
            var specification = await _api.Tenants.GetSpecification(siteId, Token);
            var membership = await _api.Membership.Get(siteId, Token);

            Site = BuildSiteContext(specification);
            // Each permission from the API is cast to UserPermission before the lookup set is
            // built.
            Membership = new SiteMembership(membership.Permissions.Select(x => (UserPermission)x), membership.Properties);

            // The active test and the test-creation preferences belong to the previous site, so
            // they are dropped.
            ActiveTest = null;
            TestCreationConfig.Reset();

            _storage.SetSite(specification);
            _storage.SetMemberShip(membership);

            // This runs last so the new PassPeak service is built for the site and user that are
            // now set.
            OnSiteChange();
        }

        public User GetCurrentUser(bool checkForNull = true)
        {
            if (checkForNull)
            {
                // A missing user and an empty Id are treated alike, as no authenticated user.
                if (string.IsNullOrEmpty(_user?.Id))
                {
                    // current user can't be defined
                    throw new AuthenticationException();
                }
            }

            return _user;
        }

        public async Task<LoginResult> Login(Nornetix.Core.BusinessLogic.Account.Credentials credentials)
        {
            // Leftover tokens and cached data from an earlier session are wiped before any new
            // credentials are tried.
            _storage.Clear();

            var authService = ObjectFactory.Instance.Get<IAuthService>();

            TokenSet tokenSet;
            UserInfo userDetails;

            try
            {
                // login
                tokenSet = await authService.GetTokens(credentials.Username, credentials.Password);
            }
            catch (InvalidCredentialException ex)
            {
                // Only rejected credentials become a failed result; any other error from the auth
                // service or the user lookup propagates to the caller.
                return new Nornetix.Core.BusinessLogic.LoginResult
                {
                    Success = false,
                    Error = ex.Message ?? "Login failed.",
                };
            }

            // Tokens are stored before the user details are fetched, and this order is kept as
            // written.
            _storage.SetTokens(tokenSet);

            // get user details
            userDetails = await _api.Users.Get(tokenSet.UserId, Token);

            _storage.SetUser(userDetails);

            // map to business model
            User = AccountConverter.AsUser(userDetails);

            return new LoginResult { Success = true };
        }

        public async Task Logout()
        {
            // User-scoped caches are cleared before storage and state, and OnSiteChange then finds
            // no site and leaves PassPeak null.
            await _cache.ClearCacheAsync(ApplicationCaches.Keys.GetAllUserCache());
            _storage.Clear();
            User = null;
            Membership = null;
            Site = null;
            OnSiteChange();
            ActiveTest = null;

            // reset create test preferences
            TestCreationConfig.Reset();

            TestMasterHideCompletedTests = false;
        }

        /// <summary>
        /// Restores the session synchronously from storage without a network call, then starts a
        /// background site refresh.
        /// </summary>
        public void Renew()
        {
            var tokenSet = _storage.GetTokens();

            if (tokenSet != null)
            {
                // restore user
                var user = _storage.GetUser();
                // If only tokens were kept, a bare User is built from the token's user Id.
                User = user != null ? AccountConverter.AsUser(user) : new User(tokenSet.UserId);

                // restore site
                var site = _storage.GetSite();
                if (site != null)
                {
                    Site = BuildSiteContext(site);
                }

                // restore membership
                var membership = _storage.GetMembership();
                if (membership != null)
                {
                    Membership = new SiteMembership(membership.Permissions.Select(x => (UserPermission)x), membership.Properties);
                }
            }

            // This runs even without tokens, which resets PassPeak to null.
            OnSiteChange();

            // reload site & membership data
            RefreshSite();
        }

        public async Task RefreshUser()
        {
            if (User != null)
            {
                var userDetails = await _api.Users.Get(User.Id, Token);

                _storage.SetUser(userDetails);
                User = AccountConverter.AsUser(userDetails);
            }
        }

        public async Task RefreshMembership()
        {
            if (User != null && Site != null)
            {
                var membership = await _api.Membership.Get(Site.SiteId, Token);

                _storage.SetMemberShip(membership);
                Membership = new SiteMembership(membership.Permissions.Select(x => (UserPermission)x), membership.Properties);
            }
        }

        private static SiteContext BuildSiteContext(SiteSpecification specification)
        {
            // Null Resources fall back to the full SiteResource list, and an Id missing from the
            // Sites catalog gives null Info.
            var properties = new SiteProperites(specification.VirtualCurriculumProductLink, specification.SupportsCME);
            return new SiteContext(
                specification.SiteId,
                Sites.Get(specification.SiteId),
                specification.Resources?.Select(x => new SiteResource(x)) ?? SiteResource.GetAll(),
                specification.Specialties.Select(x => x.AsSpeciality()),
                specification.Colors,
                properties);
        }

        private void OnSiteChange()
        {
            _passPeak = null;

            if (Site != null)
            {
                var tenant = _site.Tenant.Id;

                PassPeak.IRepository repository;

                if (string.IsNullOrEmpty(App.LocalCacheDirectory))
                {
                    repository = new InMemoryRepository();
                }
                else
                {
                    // One database per user and site, for example peakdata.u42.s4.db, so PassPeak
                    // data never mixes across accounts or sites.
                    var db = $"peakdata.u{User.Id}.s{Site.SiteId}.db";
                    var path = System.IO.Path.Combine(App.LocalCacheDirectory, db);
                    repository = new SqliteRepository(path);
                }

                _passPeak = new PassPeakService(tenant, _api, repository);
                // Sync is started without awaiting or observing its result.
                _passPeak.Sync();
            }
        }

        private void RefreshSite()
        {
            var context = Site;

            if (context == null)
            {
                return;
            }

            // Fire-and-forget: the fetch starts on Subscribe, and errors are swallowed, so stale
            // stored data stays in use.
            Observable
                .FromAsync(ct => _api.Tenants.GetSpecification(context.SiteId, ct))
                .Subscribe(
                    data =>
                        {
                            // Storage is updated only if the site was not switched meanwhile, but
                            // the captured context is updated in either case.
                            if (ReferenceEquals(Site, context)) { _storage.SetSite(data); }
                            context.Update(data);
                        },
                    error => { });
        }
    }

    public class LoginResult
    {
        public bool Success { get; set; }
        public string Error { get; set; }
        public LoginResult() { }
    }
}
