/*
 * Creates playback event logs bound to the tenant that is current at creation. Each log sends
 * payloads to the video API without waiting, and failures are only tracked.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Http;

namespace Nornetix.Core.Presentation.Videos.EventLog
{
    public class VideoPlaybackEventLogFactory : IVideoPlaybackEventLogFactory
    {
        private ITenantProvider _tenantProvider;
        private IApiService _api;


        public VideoPlaybackEventLogFactory(ITenantProvider tenantProvider, IApiService api)
        {
            _tenantProvider = tenantProvider;
            _api = api;
        }


        public IVideoPlaybackEventLog CreateLog()
        {
            // The tenant is read once, so a log keeps sending under this tenant even if the
            // current tenant changes later.
            var tenant = _tenantProvider.Current;
            return new EventLog(_api) { Tenant = tenant.Id };
        }


        private class EventLog : IVideoPlaybackEventLog
        {
            private IApiService _api;


            public EventLog(IApiService api)
            {
                _api = api;
            }


            public required string Tenant { get; init; }

            /// <summary>
            /// Callers cannot await this async void method. An exception from the API call is
            /// passed to ErrorWatcher instead of reaching the caller.
            /// </summary>
            public async void LogEvent(string payload)
            {
                try
                {
                    await _api.Videos.LogVideoPlaybackEvent(Tenant, payload, CancellationToken.None);
                }
                catch (Exception ex)
                {
                    ErrorWatcher.TrackError(ex);
                }
            }
        }
    }
}
