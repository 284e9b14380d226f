/*
 * Connects impression tracking to reporting. Init subscribes to the tracker's stream and keeps
 * only payloads that are valid ImpressionAttrs. On the UI scheduler, each one is sent both as an
 * analytics event and to the backend impressions API for the current tenant. Each call to Init
 * adds its own subscription, so calling it twice reports every impression twice.
 */
using Nornetix.Core.BusinessLogic;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Analytics;
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.Presentation.Impressions
{
    public class AppModule : IAppModule
    {
        private readonly IImpressionTracker impressionTracker;
        private readonly ITracker analytics;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;

        public AppModule(
            IImpressionTracker impressionTracker,
            ITracker analytics,
            IApiService api,
            ITenantProvider tenantProvider)
        {
            this.impressionTracker = impressionTracker;
            this.analytics = analytics;
            this.api = api;
            this.tenantProvider = tenantProvider;
        }

        public void Init()
        {
            impressionTracker
                .Impressions
                .Select(i => i.Data as ImpressionAttrs)
                .Where(attrs => attrs?.Valid() == true)
                .ObserveOn(Schedulers.UI)
                .Subscribe(LogImpression);
        }

        private void LogImpression(ImpressionAttrs attrs)
        {
            // The analytics event is sent first, so a payload that later fails parsing for the
            // backend is still counted in analytics.
            LogImpressionToGA(attrs);
            LogImpressionToBackend(attrs);
        }

        private void LogImpressionToGA(ImpressionAttrs attrs)
        {
            analytics.TrackEvent(new Infrastructure.Analytics.Event
            {
                Name = "impression_m",
                Dimensions = {
                    { Infrastructure.Analytics.Dimension.TargetLocationType, attrs.Location },
                    { Infrastructure.Analytics.Dimension.TargetType, attrs.ItemType },
                    { Infrastructure.Analytics.Dimension.TargetId, attrs.ItemId },
                }
            });
        }

        /// <summary>
        /// Declared async void, so the whole body sits in try/catch; failures go to ErrorWatcher
        /// instead of escaping the subscription.
        /// </summary>
        private async void LogImpressionToBackend(ImpressionAttrs attrs)
        {
            try
            {
                var tenant = tenantProvider.Current;
                // ItemId must be an integer string, and ItemType and Location must be exact enum
                // member names. For example, ItemId "12a" throws FormatException, which is caught,
                // and nothing is sent. ContentId is not sent.
                var impression = new Core.Data.Analytics.Impression
                {
                    ItemId = int.Parse(attrs.ItemId),
                    ItemType = Enum.Parse<Data.Common.ItemType>(attrs.ItemType),
                    Location = Enum.Parse<Data.Analytics.TargetLocationTypeEnum>(attrs.Location)
                };
                await api.Impressions
                    .TrackImpression(tenant.Id, impression, CancellationToken.None)
                    .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ErrorWatcher.TrackError(e);
            }
        }
    }
}
