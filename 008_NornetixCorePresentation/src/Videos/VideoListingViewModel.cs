/*
 * Base for screens that page through videos ten at a time, using a resource link that a subclass
 * supplies. The link is fetched on the first chunk request and cached, so GetLink runs again only
 * while it keeps returning null. Loading starts when the screen starts, not when it is built.
 */
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Videos;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Infrastructure.Analytics;

namespace Nornetix.Core.Presentation.Videos
{
    public abstract class VideoListingViewModel : ViewModel, IScreen, ITitleProvider
    {
        private IResourceLink link;

        protected abstract Task<IResourceLink> GetLink(CancellationToken ct);

        protected IVideoService Service { get; }

        public virtual string Title { get; protected set; } = Localizer.Localize("Videos");


        protected VideoListingViewModel(IVideoService service)
        {
            Service = service;

            VideoCollection = InfiniteCollection.PagedEx<VideoBrief>(
                new ChunkLoadingDelegate<VideoBrief>(async (options, ct) =>
                {
                    // A successful GetLink result is reused for every later page of this instance.
                    if (link == null)
                    {
                        var rs = await GetLink(ct);
                        link = rs;
                    }

                    return await service.List(link, options, ct);
                }), 10, false);
        }

        public InfiniteCollectionEx<VideoBrief> VideoCollection { get; }


        protected override void OnStart()
        {
            VideoCollection.TriggerLoadingIfNeeded();
        }
    }
}
