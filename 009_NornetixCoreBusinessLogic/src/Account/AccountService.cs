/*
 * Account operations for the client: loading a user profile through the application cache,
 * submitting a registration request, and building the option lists for the registration form.
 * LoadUser asks the cache first and calls the users API only on a miss or an expired entry.
 * Registration failures that the service reports with the INVALID_REQUEST code become a failed
 * ActionResult carrying the server's errors, and any other exception propagates.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Cache;
using Nornetix.Core.DataContracts.Converters;
using Nornetix.Core.Http;

namespace Nornetix.Core.BusinessLogic.Account
{
    public class AccountService : IAccountService
    {
        private readonly IAccountHttpService _accountHttpService;
        private readonly IApplicationCacheManager _cache;
        private readonly IApiService _api;

        public AccountService(IAccountHttpService accountHttpService, IApplicationCacheManager cache, IApiService api)
        {
            _accountHttpService = accountHttpService;
            _cache = cache;
            _api = api;
        }

        public async Task<User> LoadUser(string userId, CancellationToken ct)
        {
            // The key is per user id, and the API result is wrapped with a 15-minute lifetime so
            // that the cache manager stores it.
            var c = await _cache.GetOrCall(
                ApplicationCaches.Keys.GetAccountFile(userId),
                async () => await _api.Users.Get(userId, ct).AsCachedData(15), ct);

            return c.AsUser();
        }

        public async Task<ActionResult> SubmitRegistrationRequest(RegistrationRequest data)
        {
            try
            {
                await _accountHttpService.Register(data);
            }
            catch (Infrastructure.Exceptions.WellKnownServiceException e)
            {
                // Only validation failures become a result; other service errors are rethrown with
                // their stack trace intact.
                if (e.ErrorCode == "INVALID_REQUEST") return new ActionResult() {Success = false, Errors = e.Error.Errors};
                throw;
            }

            return new ActionResult() {Success = true};
        }

        public Task<RegistrationRequestOptions> GetRegistrationRequestOptions()
        {
            return GetRegistrationRequestOptions(CancellationToken.None);
        }

        public async Task<RegistrationRequestOptions> GetRegistrationRequestOptions(CancellationToken ct)
        {
            // An already cancelled token makes this delay throw, so cancellation is observed
            // before the lists are built.
            await Task.Delay(1, ct);

            return new RegistrationRequestOptions()
            {
                Titles = ProfileValues.Titles,
                Countries = ProfileValues.All,
                Positions = ProfileValues.Positions,
                Specialties = ProfileValues.Specialties,

                ResidencyStartYears = GetYearsRange(System.DateTime.Now.Year),
                PracticeStartYears = GetYearsRange(System.DateTime.Now.Year),
                GraduationYears = GetYearsRange(System.DateTime.Now.AddYears(5).Year)
            };
        }
        
        /// <summary>
        /// Returns the years from upper down to 1936 inclusive, newest first; for upper 1940 that
        /// is 1940, 1939, 1938, 1937, 1936. An upper below 1935 makes the count negative, and
        /// Enumerable.Range throws.
        /// </summary>
        private static int[] GetYearsRange(int upper)
        {
            return Enumerable.Range(1936, upper - 1936 + 1).Reverse().ToArray();
        }
    }
}
