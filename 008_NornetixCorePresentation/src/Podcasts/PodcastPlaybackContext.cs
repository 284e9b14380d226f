/*
 * Holds the media item last chosen for playback and reports each newly chosen item to the podcast
 * API as played. The setter acts only when the new item's Id differs from the current one; it then
 * stores the item and starts a MarkPlayed request with the current tenant and the app's platform,
 * without awaiting it.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Podcasts;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.ApplicationInfo;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Media;
using System.Reactive.Linq;
using System.Threading;

namespace Nornetix.Core.Presentation.Podcasts
{
    public class PodcastPlaybackContext : IPodcastPlaybackContext
    {
        readonly IAppInfoService appInfo;
        readonly IApiService api;
        readonly ITenantProvider tenantProvider;

        /// <summary>
        /// Starts as Item.Empty rather than null so the setter's first Id comparison has an object
        /// to read.
        /// </summary>
        IMediaPlayer.Item current = IMediaPlayer.Item.Empty;

        public PodcastPlaybackContext(IAppInfoService appInfo, IApiService api, ITenantProvider tenantProvider)
        {
            this.appInfo = appInfo;
            this.api = api;
            this.tenantProvider = tenantProvider;
        }

        public IMediaPlayer.Item Current 
        {
            get { return current; }
            set
            {
                // Playing the same podcast again, or pausing and resuming it, keeps the same Id
                // and sends no further report.
                if (current.Id != value.Id)
                {
                    current = value;
                    
                    // Started without awaiting and with no cancellation, so the setter returns
                    // before the request completes.
                    Observable.FromAsync(() => api.Podcasts.MarkPlayed(
                        tenantProvider.Current.Id,
                        current.Id,
                        new PodcastAnalyticsInfo
                        {
                            Platform = appInfo.GetInfo().Platform.ToPlatform()
                        }, CancellationToken.None)).FailSafe(true).RunAsync(CancellationToken.None);
                }
            }
        }
    }
}
